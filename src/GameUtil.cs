/*
 * Static helpers that combine the shared indices in GlobalValue with singleton managers to answer
 * game-flow questions: whether the current stage and level are the last saved ones, which tutorial
 * a level starts, and whether an interstitial or review prompt is due. They also fetch localized
 * strings, set the target Text font from the fetched string, and reshape the string when the
 * device language is Arabic. IsShowIntersitial reads a timestamp kept by PlayerPrefsManager and
 * writes a new one only when it returns true, so each approved ad restarts the delay window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ArabicSupport;

public static class GameUtil{
    /// <summary>
    /// True only when both the current level and stage indices equal those of the StageLevel from
    /// PlayerPrefsManager; a match on one index alone gives false.
    /// </summary>
    public static bool IsLastStage(){
        StageLevel lastLevel = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel();
        if(GlobalValue.currLevelIdx == lastLevel.levelIdx && GlobalValue.currStageIdx == lastLevel.stageIdx){
            return true;
        }
        return false;
    }

    public static string GetTextValue(string key, Text text){
        string result = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
        // The font is chosen from the raw looked-up string, before any Arabic reshaping; text must
        // not be null here, unlike in GetFormatedTextValue.
        text.font = Singleton<CountryManager>.Instance.GetCurrFont(result);
       
        //문자열을 깨지지 않고 출력가능하게 해줌
        if(Application.systemLanguage == SystemLanguage.Arabic)
        {
            result = ArabicFixer.Fix(result, true);
        }

        return result;
    }

    public static string GetFormatedTextValue(string key, int value, Text text = null){
        // Every "XX" in the localized string becomes the number, e.g. "Level XX" with value 12
        // gives "Level 12", and the font is then chosen from the substituted string.
        string result = SmartLocalization.LanguageManager.Instance.GetTextValue(key).Replace("XX",value.ToString());
        if(text != null){
            text.font = Singleton<CountryManager>.Instance.GetCurrFont(result);
        }

        //문자열을 깨지지 않고 출력가능하게 해줌
        if(Application.systemLanguage == SystemLanguage.Arabic)
        {
            // Unlike GetTextValue, this passes an extra false argument, so the two helpers call
            // Fix with different options.
            result = ArabicFixer.Fix(result, true, false);
        }

        return result;
    }

    //특정 스테이지 - 튜토리얼
    public static TutorialStep IsTutorialLevel(StageLevel sl){
        // The tutorial tables are filled per country in PopupManager.InitTutorialSL; ct must have
        // an entry or the lookup throws KeyNotFoundException. For English, StageLevel(0,15) gives
        // TwoWordGen, (0,18) gives NoMatch and anything else not matching tuto1 gives AllClear.
        CountryType ct = Singleton<CountryManager>.Instance.currCountryType;

        if(sl == GlobalValue.tuto1[ct]){
            return TutorialStep.FirstStart;
        } else if(sl == GlobalValue.tuto2[ct]){
            return TutorialStep.TwoWordGen;
        } else if(sl == GlobalValue.tuto3[ct]){
            return TutorialStep.NoMatch;
        } else {
            return TutorialStep.AllClear;
        }
    }

    public static bool IsSelectLanguegePackCountry(CountryType ct){
        // Only Korean and Japanese give true; every other CountryType gives false.
        if(ct == CountryType.Korean || ct == CountryType.Japanese){
            return true;
        } else {
            return false;
        }
    }

    public static int GetNormalizedWidth(){
        // Scales the width to a 1280-unit height by aspect ratio: 1080x1920 gives
        // (int)(1080/1920*1280) = 720; the float cast keeps the division from truncating to zero.
        return (int)((float)Screen.width / Screen.height * 1280f);
    }
    public static int GetNormalizedHeight(){
        // Scales the height to a 720-unit width: 1080x2160 gives (int)(2160/1080*720) = 1440; the
        // result is truncated, not rounded.
        return (int)((float)Screen.height / Screen.width * 720f);
    }

    public static bool IsShowIntersitial(CountryType countryType){
        // If no more than intersitialDelaySec seconds have passed since the stored stamp, no ad is
        // shown and the stamp is left unchanged.
        if(!CheckIntervalSecforNow(Singleton<PlayerPrefsManager>.Instance.GetIntersitialDateTime(), GlobalValue.intersitialDelaySec))
            return false;


        // The inner switches return false when the level is below the minimum for the current
        // stage; their break only leaves the inner switch, so passing levels, unlisted stages and
        // other countries fall through to the every-fourth-level check.
        switch(countryType){
            case CountryType.English:
            case CountryType.Japanese:
                switch(GlobalValue.currStageIdx){
                    case 0:
                        // E.g. English stage 0, level 14 returns false; level 15 goes on to the
                        // modulo check, where (15 + 1) % 4 == 0 shows the ad.
                        if(GlobalValue.currLevelIdx >= 15) break;
                        else return false;
                    case 1:
                        if(GlobalValue.currLevelIdx >= 11) break;
                        else return false;
                    case 10:
                    case 11:
                        if(GlobalValue.currLevelIdx >= 7) break;
                        else return false;
                }
                break;
            case CountryType.Korean:
                switch(GlobalValue.currStageIdx){
                    case 0:
                    case 1:
                        if(GlobalValue.currLevelIdx >= 11) break;
                        else return false;
                    case 2:
                    case 3:
                        if(GlobalValue.currLevelIdx >= 7) break;
                        else return false;
                    case 10:
                    case 11:
                        if(GlobalValue.currLevelIdx >= 7) break;
                        else return false;
                }
                break;
        }

        // Only level indices 3, 7, 11, ... show an ad, and only then is the stamp renewed to now.
        if((GlobalValue.currLevelIdx + 1) % 4 == 0){
            Singleton<PlayerPrefsManager>.Instance.SetIntersitialDateTime(DateTime.Now);
            return true;
        }
        else return false;
    }

    public static bool IsShowRateBox(){
        return false;
    }
    public static bool CheckIntervalSecforNow(DateTime past, int checkDelaySec){
        DateTime now = DateTime.Now;

        TimeSpan timeDiff = now - past;

        // Strictly greater: with checkDelaySec 1, a gap of exactly one second gives false, and a
        // past value later than now gives a negative span and false.
        if(timeDiff.TotalSeconds > checkDelaySec) return true;
        else return false;
    }

    public static bool IsShowNativeReview(StageLevel lastStage){
        // True only for these three StageLevel values, as compared by StageLevel's == operator.
        if(lastStage == new StageLevel(0,30) || lastStage == new StageLevel(4,0) || lastStage == new StageLevel(10,6)){
            return true;
        } else return false;
    }

    public static bool IsIphoneX(){
        // Exact pixel match on width 1125 and height 2436, so the swapped 2436x1125 orientation
        // gives false.
        return Screen.width == 1125 && Screen.height == 2436;
    }
}
