namespace BrivaRix.NorteFen.View.Data
{
	/// <summary>
	/// 每日奖励界面数据
	/// </summary>
	public class DailyRewardGetUIData : IUIData
	{
	}
}
