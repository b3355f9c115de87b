using BrivaRix.Analytics;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.Utils;
using HiStudioGames.Ads;
using UnityEngine;

/// <summary>
/// Insert names interstitial ads; the values mark which ad format a call concerns.
/// </summary>
public enum AdsType
{
	Banner,
	Insert,
	Reward
}
