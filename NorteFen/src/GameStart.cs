/*
 * Entry script: when the scene starts, it hands a new GameController to GameManager.GameInit.
 */
using BrivaRix.NorteFen;
using BrivaRix.NorteFen.Controller;
using UnityEngine;

/// <summary>
/// 游戏入口，挂在主场景上
/// </summary>
public class GameStart : MonoBehaviour
{
	void Start()
	{
		GameManager.Instance.GameInit(new GameController());
	}
}
