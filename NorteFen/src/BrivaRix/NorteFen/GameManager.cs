/*
 * Holds the IGameController passed to GameInit and initializes it. It also asks that controller to
 * save when the app loses focus or quits. Before GameInit runs, both save hooks do nothing because
 * the controller is still null.
 */
using BrivaRix.Common.Interface;
using UnityEngine;

namespace BrivaRix.NorteFen
{
	public class GameManager : MonoSingleton<GameManager>
	{
		#region 变量

		IGameController gameController;

		#endregion

		#region Unity 生命周期

		public void Start()
		{
		}

		#endregion

		#region Interface

		public void GameInit(IGameController gameController)
		{
			Debug.Log("GameManager Init");
			this.gameController = gameController;
			this.gameController.Init();
		}

		#endregion

		#region logic


		/// <summary>
		/// 切到后台时保存游戏数据
		/// </summary>
		/// <param name="isFocus"></param>
		void OnApplicationFocus(bool isFocus)
		{
			// Only losing focus triggers a save; regaining focus does nothing.
			if (!isFocus && gameController != null)
			{
				gameController.Save();
			}
		}

		// Quit the game
		void OnApplicationQuit()
		{

			if (gameController != null)
			{
				gameController.Save();
			}

		}
		#endregion
	}
}
