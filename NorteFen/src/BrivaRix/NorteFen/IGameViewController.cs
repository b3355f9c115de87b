/*
 * Declares name-based UI control: set up with a game controller, then show, refresh or close a
 * view.
 */
using BrivaRix.Common.Interface;

namespace BrivaRix.NorteFen
{
	public interface IGameViewController
	{
		void Init(IGameController gameController);

		void Show(string uiName);

		void Refresh(string uiName);

		void Close(string uiName);
	}
}
