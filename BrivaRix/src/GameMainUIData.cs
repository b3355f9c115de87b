//游戏界面数据
public class GameMainUIData:IUIData
{
}
