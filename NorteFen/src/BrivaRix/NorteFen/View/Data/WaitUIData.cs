namespace BrivaRix.NorteFen.View.Data
{
	/// <summary>
	/// 等待界面数据
	/// </summary>
	public class WaitUIData : IUIData
	{
	}
}
