/*
 * Builds chapter lookup tables from a JSON text resource. Init sets up static Newtonsoft settings
 * with TypeNameHandling.Objects and then loads "ChapterConfig/LabChapter", which deserializes into
 * chapter configs keyed by chapter id. Analysis turns each config into a ChapterBaseInfo,
 * expanding its level range and splitting its effect list, and at the same time maps each level id
 * to its chapter. Init must run before either dictionary is read.
 */
using System.Collections.Generic;
using UnityEngine;
public class LevelShowController : Singleton<LevelShowController>  {
    /// <summary>
    /// Keyed by chapter id; Analysis clears it and refills it on every load.
    /// </summary>
    public Dictionary<int,ChapterBaseInfo> ChapterLibrary = new Dictionary<int, ChapterBaseInfo>();
    /// <summary>
    /// Maps level id to chapter id. Analysis does not clear it, so entries from an earlier load
    /// remain unless a new range overwrites them.
    /// </summary>
    public Dictionary<int,int> LevelToChapterInfo = new Dictionary<int, int>();
	public LevelShowController(){	
        
	}
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        tempJsonSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects
        };
        LoadConfig();
    }
    
    static Newtonsoft.Json.JsonSerializerSettings tempJsonSerializerSettings = null;
    private void LoadConfig(){
        string configFile = GetConfigFile("LabChapter");
        Dictionary<int, ChapterConfigInfo> chapterConfigLibrary= Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, ChapterConfigInfo>>(configFile, tempJsonSerializerSettings);
        Analysis(chapterConfigLibrary);
    }

    private string GetConfigFile(string tempName)
    {
        string result = string.Empty;
        // A missing asset leaves the result as string.Empty instead of throwing.
        TextAsset asset = Resources.Load("ChapterConfig/" + tempName, typeof(TextAsset)) as TextAsset;
        if (asset != null)
            result = asset.text;
        return result;
    }

    private void Analysis(Dictionary<int, ChapterConfigInfo> chapterConfigLibrary)
    {
        ChapterLibrary.Clear();
        var etor = chapterConfigLibrary.GetEnumerator();
        while (etor.MoveNext())
        {
            // Entries whose config value is null are skipped, so the chapter gets no
            // ChapterBaseInfo and its levels get no mapping.
            if (etor.Current.Value != null)
            {
                int key = etor.Current.Key;
                if (!ChapterLibrary.ContainsKey(key))
                {
                    ChapterBaseInfo theInfo = new ChapterBaseInfo();
                    theInfo.Id = key;
                    theInfo.config = etor.Current.Value;
                    // The dictionary key overwrites any Id in the config body, keeping both Id
                    // fields equal to the key.
                    theInfo.config.Id = key;

                    // LevelIdInfo must hold at least two '|'-separated integers, read as an
                    // inclusive min and max. For example, "11|20" adds levels 11 through 20, ten
                    // ids. Non-numeric parts make Convert.ToInt32 throw, and min greater than max
                    // adds nothing.
                    string[] parts = theInfo.config.LevelIdInfo.Split('|');
                    int minId = System.Convert.ToInt32(parts[0]);
                    int maxId = System.Convert.ToInt32(parts[1]);
                    for (int i = minId ; i <= maxId; i++)
                    {
                        int keyLevelId = i;
                        if (!theInfo.levelId.Contains(keyLevelId))
                        {
                            theInfo.levelId.Add(keyLevelId);
                        }
                        // When two chapter ranges share a level, the chapter enumerated later
                        // overwrites the earlier mapping.
                        if(LevelToChapterInfo.ContainsKey(keyLevelId))
                        {
                            LevelToChapterInfo[keyLevelId] =key;
                        }
                        else
                        {
                            LevelToChapterInfo.Add(keyLevelId, key);
                        }
                    }

                    // Effects are split on '|' and added in order, with duplicates dropped.
                    parts = theInfo.config.BgEffect.Split('|');
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (!theInfo.EffectList.Contains(parts[i]))
                        {
                            theInfo.EffectList.Add(parts[i]);
                        }
                    }
                    ChapterLibrary.Add(key, theInfo);
                }
            }
        }
    }

}
/// <summary>
/// Runtime form of a chapter: the parsed config plus its expanded level ids and its list of
/// background effects.
/// </summary>
public class ChapterBaseInfo
{
    public int Id = 1;
    public ChapterConfigInfo config;
    public List<int> levelId = new List<int>();
    public List<string> EffectList = new List<string>();
}


/// <summary>
/// Fields filled from the chapter JSON; LevelIdInfo and BgEffect are '|'-separated strings that
/// Analysis parses.
/// </summary>
public  class ChapterConfigInfo
{
    public int Id = 1;
    public string NameId = string.Empty;
    public int PackageId ;
    public string PackageNameId = string.Empty;
    public string LevelIdInfo = string.Empty;
    public string BgId = string.Empty;
    public string BgEffect = string.Empty;
    public int ThemeType ;
    public int LevelAward ;
    public int ChapterAward;
}
