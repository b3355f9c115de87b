namespace BrivaRix.NorteFen.View.Data
{
	/// <summary>
	/// 开始界面数据
	/// </summary>
	public class StartUIData : IUIData
	{
		public int CurrentLevelId { get; set; }

		/// <summary>
		/// 是否已登录脸书
		/// </summary>
		public bool IsFBLogin { get; set; }

		/// <summary>
		/// 连接脸书奖励的金币
		/// </summary>
		public int FBConnectReward { get; set; }
	}
}
