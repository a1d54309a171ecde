/*
 * Static mutable values shared across scenes: the current stage and level indices read by
 * GameUtil, cost values, ad timing limits, the per-country tutorial StageLevel tables and
 * first-launch flags. None of it is persisted, so everything resets on each app start, and the
 * tuto dictionaries stay empty until PopupManager fills them.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public static class GlobalValue {
    public static int currStageIdx = 0;
    public static int currLevelIdx = 0;

    public static int adCost = 60;
    public static int levelClearCost = 5;
    public static int stageClearCost = 20;
    public static int hintCost = 60;
    public static int hintCostMultiple = 2;
    public static int collectingCost = 60;

    /// <summary>
    /// 86400 seconds is 24 hours.
    /// </summary>
    public static int coinAdPopupDelaySec = 86400;
    /// <summary>
    /// GameUtil.IsShowIntersitial requires more than this many seconds since the last approved
    /// interstitial.
    /// </summary>
    public static int intersitialDelaySec = 1;

    public static int adCoolTimeHour = 24;
    public static int todayAdCount = 10;

    public static StageLevel korNoticeSL = new StageLevel(0, 6);

    public static string nextScene = string.Empty;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so these must be filled once; PopupManager does it
    /// in the Awake of its surviving instance.
    /// </summary>
    public static Dictionary<CountryType, StageLevel> tuto1 = new Dictionary<CountryType, StageLevel>();
    public static Dictionary<CountryType, StageLevel> tuto2 = new Dictionary<CountryType, StageLevel>();
    public static Dictionary<CountryType, StageLevel> tuto3 = new Dictionary<CountryType, StageLevel>();

    public static bool isFirstStartApp = false;
    public static bool isFirstAccess = true;
}
