/*
 * Shared data types and enums for the game. The stage/level pair, per-language user progress and
 * rewarded-ad counters are serializable so they can be saved, and the enums name languages,
 * scenes, popups and other game states.
 */
using System;
using UnityEngine;

[Serializable]
public struct StageLevel {
    //stage
    public int stageIdx;

    //level
    public int levelIdx;

    public StageLevel(int stIdx, int lvIdx) {
		stageIdx = stIdx;
		levelIdx = lvIdx;
	}

	/// <summary>
	/// Two values are equal only when both the stage index and the level index match.
	/// </summary>
	public static bool operator ==(StageLevel sl1, StageLevel sl2) {
		if (sl1.stageIdx != sl2.stageIdx)
			return false;

		if (sl1.levelIdx != sl2.levelIdx)
			return false;

		return true;
	}

	public static bool operator !=(StageLevel sl1, StageLevel sl2) {
		return !(sl1 == sl2);
	}
}


[Serializable]
public class UserInfo {
	//coin...
	public int coin;

	//last stage, level info
	public StageLevel lastSL;

	//hint info..
	public int[] hintInfo;

	public bool isAllClear;

	public UserInfo() {
	}

	/// <summary>
	/// The hintInfo array is kept by reference, so later changes to the caller's array also show in
	/// this object.
	/// </summary>
	public void InitUserInfo(int coin, StageLevel lastSL, int[] hintInfo, bool isAllClear) {
		this.coin = coin;
		this.lastSL = lastSL;

        this.hintInfo = hintInfo;

		this.isAllClear = isAllClear;
	}
}

[Serializable]
public class AdVideoInfo {
	public bool isFirstShowAd;
	public int todayAdCount;

	public DateTime resetTime;

	public AdVideoInfo() {}

	/// <summary>
	/// Text form used for logging the ad counters and the reset time.
	/// </summary>
	public override string ToString () {
		return "isFIrst: " + isFirstShowAd + ", adCNT " + todayAdCount + ", resetTime: " + resetTime;
	}
}

public enum CountryType {
    /// <summary>
    /// NONE marks no language; the per-language loading skips it, and only Korean, English and
    /// Japanese have data.
    /// </summary>
    NONE = 0,
    Korean,
    English,
    Japanese
}

public enum SceneType {
    Splash,
    Loading,
    SelectStage,
    SelectLevel,
    InGame
}

public enum PopupType {
    HintPopup,
    ShopPopup,
    TutorialPopup,
    StageClearPopup,
    ShowAdPopup,
    CollectPopup,
    CollectDetailPopup,
    CreditPopup,
    CoinAdPopup,
    SettingTuto,
    KoreanTuto
}

public enum TutorialStep {
    FirstStart = 0,
    TwoWordGen,
    NoMatch,
    AllClear
}

public enum EffectSound {
    Touch,
    CardTouch,
    CardAnswer,
    Collecting,
    Result,
    Coin,
    Unlock
}

public enum RewardVideoType {
    NULL,
    GetCoin,
    GetCoinX3
}

public enum ShopCellType {
    Ad,
    RemoveAd,
    Coin
}

public enum ButtonType {
    Locked,
    Challanging,
    Cleard
}

public enum ClearState {
    LevelClear,
    StageClear,
    StageAllClear
}
