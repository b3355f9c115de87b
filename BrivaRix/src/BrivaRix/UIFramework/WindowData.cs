/*
 * Describes a window to open. HiUIManager loads the prefab at Path from Resources and finds open
 * windows by it, and UIData is handed to UIInit or UIDataChanged.
 */
namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 窗口数据：预制体路径、类型和界面数据
    /// </summary>
    public class WindowData
    {
        public string Path { get; set; }
        public UIType UIType { get; set; }
        public IUIData UIData { get; set; }
    }
}
