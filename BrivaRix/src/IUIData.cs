/// <summary>
/// 界面数据
/// </summary>
public interface IUIData
{
}
