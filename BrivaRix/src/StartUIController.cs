/// <summary>
/// 开始界面控制器
/// </summary>
public class StartUIController
{

}
