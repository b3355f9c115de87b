namespace BrivaRix.NorteFen.View.Data
{
	/// <summary>
	/// Data of the level-complete window.
	/// </summary>
	public class LevelCompleteUIData : IUIData
	{
	}
}
