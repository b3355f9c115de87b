using UnityEngine;

//游戏界面数据
public class ExtraUIData : MonoBehaviour, IUIData
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
