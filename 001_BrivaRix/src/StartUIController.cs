using BrivaRix.Common.Enum;
using BrivaRix.Game.Levels;
using BrivaRix.GameBox.Commands;
using BrivaRix.GameBox.Configs;
using BrivaRix.NorteFen.Configs;
using BrivaRix.NorteFen.Controller;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using HiStudioGames.Analytics;
using UnityEngine;

/// <summary>
/// 开始界面控制器
/// </summary>
public class StartUIController
{

}
