/*
 * Saves and loads per-language progress. Coins, last stage and level, hint counts, an all-clear
 * flag and collected words are each kept as a dictionary keyed by CountryType, serialized with
 * BinaryFormatter, Base64-encoded and stored as one EncryptedPlayerPrefs string. Tutorial, sound,
 * language and entered-stage values are stored as plain ints. Each dictionary group pairs a cache
 * with an isSet flag that means stale when true: a getter reads storage only when the flag is set
 * and then clears it, and a setter rewrites storage and sets the flag again. Reads and writes
 * target CountryManager.Instance.currCountryType.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PlayerPrefsManager2 : Singleton<PlayerPrefsManager2>
{
    #region Cache
    
    Dictionary<CountryType, StageLevel> cacheSL; //최고 스테이지 레벨 캐시
    List<Category> collectingCache; //도감 캐시
    Dictionary<CountryType, List<Category>> collectingDicCache;
    Dictionary<CountryType, int> coinDicCache;
    Dictionary<CountryType, int[]> hintDicCache;
    Dictionary<CountryType, bool> isAllClearDicCache;

    //Set flags
    bool isSetSL = false;
    /// <summary>
    /// Like isSetSL above, these flags are true when the matching cache must be reloaded from
    /// storage. Awake sets all of them true through ResetFlags, so the false initializers never
    /// decide a read.
    /// </summary>
    bool isSetCollecting = false;
    bool isSetCoin = false;
    bool isSetHint = false;
    bool isSetAllClear = false;

    #endregion

    /// <summary>
    /// One formatter serves every group; setMS is reused only by SetCollecting, while the other
    /// setters make a fresh stream for each save.
    /// </summary>
    BinaryFormatter bf;
    MemoryStream setMS;

    private void Awake()
    {
        // Any duplicate manager destroys itself; the surviving instance persists across scene
        // loads.
        if(this != Singleton<PlayerPrefsManager2>.Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);

            Debug.Log("PlayerPrefs Mgr Awake!");
            ResetFlags();

            // The keys are handed to EncryptedPlayerPrefs here, before this manager reads or
            // writes any value through it.
            EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };
            bf = new BinaryFormatter();
            setMS = new MemoryStream();
        }
    }

    /// <summary>
    /// Marking every group stale makes the next getter of each group read storage again and replace
    /// its cache.
    /// </summary>
    public void ResetFlags()
    {
		Debug.Log ("RESET FLAG");
        isSetSL = true;
        isSetCoin = true;
        isSetCollecting = true;
        isSetHint = true;
        isSetAllClear = true;
    }

    #region Coin

    public int GetCoin()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        // With a fresh cache this returns directly; the dictionary indexer throws if the current
        // language has no entry.
        if (!isSetCoin)
        {
            return coinDicCache[currCt];
        }

        // GetCoinDic still sees the flag set, so it reads storage (or builds defaults) before the
        // flag is cleared.
        coinDicCache = GetCoinDic();
        isSetCoin = false;
        return coinDicCache[currCt];
    }

    public void SetCoin(int coin)
    {
        CountryType currCt = CountryManager.Instance.currCountryType;

        // When the cache is fresh this is the cached dictionary itself, so the change below also
        // lands in the cache before the cache is marked stale.
        Dictionary<CountryType, int> coinDic = GetCoinDic();
        MemoryStream ms = new MemoryStream();
        coinDic[currCt] = coin;

        bf.Serialize(ms, coinDic);
        EncryptedPlayerPrefs.SetString("Coin", Convert.ToBase64String(ms.GetBuffer()));

		// Setting the flag makes the next GetCoin reload what was just written.
		isSetCoin = true;
    }

    Dictionary<CountryType, int> GetCoinDic()
    {
        if (!isSetCoin)  //캐싱을 쓸 수 있다.
        {
            return coinDicCache;
        }

        string coinstr = EncryptedPlayerPrefs.GetString("Coin");
        if (string.IsNullOrEmpty(coinstr))  //처음 시작일경우만 패스
        {
            // On first run each language starts with 200 coins; these defaults reach storage only
            // once a setter saves them.
            return InitCoin();
        }
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(coinstr));
        // The cast must match the type that SetCoin serialized under this key.
        return (Dictionary<CountryType, int>)bf.Deserialize(ms);
    }

    Dictionary<CountryType, int> InitCoin()
    {
        Dictionary<CountryType, int> ret = new Dictionary<CountryType, int>();
        ret.Add(CountryType.English, 200);
        ret.Add(CountryType.Korean, 200);
        ret.Add(CountryType.Japanese, 200);
        return ret;
    }


    #endregion

    #region StageLevel

    public StageLevel GetLastStageLevel()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        if (!isSetSL)  //캐싱을 쓸 수 있다.
        {
            return cacheSL[currCt];
        }

        // Same reload pattern as GetCoin: storage is read once for each stale period.
        cacheSL = GetLastSLDic();
        isSetSL = false;
        return cacheSL[currCt];
    }

    public void SetLastStageLevel(int lastStage, int lastLevel)
    {
        CountryType currCt = CountryManager.Instance.currCountryType;

        // The entries of the other languages are carried over unchanged, since the whole
        // dictionary is rewritten.
        Dictionary<CountryType, StageLevel> SLDic = GetLastSLDic();

        MemoryStream ms = new MemoryStream();

        StageLevel sl = new StageLevel(lastStage, lastLevel);
        SLDic[currCt] = sl;  //Set해주고

        bf.Serialize(ms, SLDic);
        EncryptedPlayerPrefs.SetString("LastStageLevel", Convert.ToBase64String(ms.GetBuffer()));
        isSetSL = true;
    }

    Dictionary<CountryType, StageLevel> GetLastSLDic()
    {
        if (!isSetSL)  //캐싱을 쓸 수 있다.
        {
            return cacheSL;
        }

        string SLstr = EncryptedPlayerPrefs.GetString("LastStageLevel");
        if (string.IsNullOrEmpty(SLstr))  //처음 시작일경우만 패스
        {
            return InitSL();
        }
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(SLstr));
        return (Dictionary<CountryType, StageLevel>)bf.Deserialize(ms);
    }

    Dictionary<CountryType, StageLevel> InitSL()
    {
        // New players start every language at stage 0, level 0.
        Dictionary<CountryType, StageLevel> ret = new Dictionary<CountryType, StageLevel>();
        ret.Add(CountryType.English, new StageLevel(0, 0));
        ret.Add(CountryType.Korean, new StageLevel(0, 0));
        ret.Add(CountryType.Japanese, new StageLevel(0, 0));
        return ret;
    }

    #endregion

    #region Hint

    /// <summary>
    /// The per-language array stays null until the first SetHint and again after ClearHint, so
    /// callers may receive null.
    /// </summary>
    public int[] GetHint()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        if (!isSetHint)  //캐싱을 쓸 수 있다.
        {
            return hintDicCache[currCt];
        }

        hintDicCache = GetHintDic();
        isSetHint = false;
        return hintDicCache[currCt];
    }

    public void SetHint(int ansCnt, int idx, int add)
    {
        CountryType currCt = CountryManager.Instance.currCountryType;

        Dictionary<CountryType, int[]> hintDic = GetHintDic();

        MemoryStream ms = new MemoryStream();

        // The array is created lazily with ansCnt zeros: ansCnt 3, idx 1, add 1 on a fresh entry
        // yields [0, 1, 0].
        if (hintDic[currCt] == null)
        {
            hintDic[currCt] = new int[ansCnt];
        
            for(int i = 0; i < hintDic[currCt].Length; i++)
            {
                hintDic[currCt][i] = 0;
            }
        }

        // Once created, the array keeps its length, so idx must fall below the ansCnt of the call
        // that created it.
        hintDic[currCt][idx] += add;
        bf.Serialize(ms, hintDic);
        EncryptedPlayerPrefs.SetString("Hint", Convert.ToBase64String(ms.GetBuffer()));
        
		isSetHint = true;
    }

    Dictionary<CountryType, int[]> GetHintDic()
    {
        if (!isSetHint)  //캐싱을 쓸 수 있다.
        {
            return hintDicCache;
        }

        string Hintstr = EncryptedPlayerPrefs.GetString("Hint");
        if (string.IsNullOrEmpty(Hintstr))  //처음 시작일경우만 패스
        {
            return InitHintDic();
        }
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(Hintstr));
        return (Dictionary<CountryType, int[]>)bf.Deserialize(ms);
    }

    Dictionary<CountryType, int[]> InitHintDic()
    {
        Dictionary<CountryType, int[]> retDic = new Dictionary<CountryType, int[]>();
        // Entries start null rather than empty so that SetHint can size them from the level's
        // answer count.
        retDic.Add(CountryType.Korean, null);
        retDic.Add(CountryType.English, null);
        retDic.Add(CountryType.Japanese, null);
        return retDic;
    }

    public void ClearHint()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        MemoryStream ms = new MemoryStream();
        Dictionary<CountryType, int[]> hintDic = GetHintDic();
        // Nulling the entry lets the next SetHint rebuild a zeroed array of the new size.
        hintDic[currCt] = null;
        bf.Serialize(ms, hintDic);
        
        EncryptedPlayerPrefs.SetString("Hint", Convert.ToBase64String(ms.GetBuffer()));
		isSetHint = true;
    }

    #endregion

    #region IsAllClear

    public void SetAllClear(bool isAllClear)
    {
        CountryType currCt = CountryManager.Instance.currCountryType;

        Dictionary<CountryType, bool> allClearDic = GetIsAllClearDic();
        MemoryStream ms = new MemoryStream();

        // Only the current language's flag changes; the rest of the dictionary is written back as
        // loaded.
        allClearDic[currCt] = isAllClear;
        bf.Serialize(ms, allClearDic);
        EncryptedPlayerPrefs.SetString("isAllClear", Convert.ToBase64String(ms.GetBuffer()));
        isSetAllClear = true;
    }

    public bool GetAllClear()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        if (!isSetAllClear)  //캐싱을 쓸 수 있다.
        {
            return isAllClearDicCache[currCt];
        }

        isAllClearDicCache = GetIsAllClearDic();
        isSetAllClear = false;
        return isAllClearDicCache[currCt];
    }

    Dictionary<CountryType, bool> GetIsAllClearDic()
    {
        if (!isSetAllClear)  //캐싱을 쓸 수 있다.
        {
            return isAllClearDicCache;
        }

        string allClearstr = EncryptedPlayerPrefs.GetString("isAllClear");
        if (string.IsNullOrEmpty(allClearstr))  //처음 시작일경우만 패스
        {
            return InitIsAllClearDic();
        }
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(allClearstr));
        return (Dictionary<CountryType, bool>)bf.Deserialize(ms);
    }

    Dictionary<CountryType, bool> InitIsAllClearDic()
    {
        Dictionary<CountryType, bool> retDic = new Dictionary<CountryType, bool>();
        retDic.Add(CountryType.Korean, false);
        retDic.Add(CountryType.English, false);
        retDic.Add(CountryType.Japanese, false);
        return retDic;
    }

    #endregion

    #region Collecting

    public void SetCollecting(string newWord)
    {
        CountryType currCt = CountryManager.Instance.currCountryType;

        Dictionary<CountryType, List<Category>> CollectingDic = GetCollectingDic();
        // The word's category name is looked up first and then matched against the saved
        // categories by name.
        string category = CollectingManager.Instance.FindCategory(newWord);

        for (int i = 0; i < CollectingDic[currCt].Count; i++)
        {
            if (CollectingDic[currCt][i].name == category)
            {
                //중복된거면 그냥 리턴..
                for (int j = 0; j < CollectingDic[currCt][i].elementList.Count; j++)
                {
                    if (CollectingDic[currCt][i].elementList[j] == newWord)
                    {
                        // Leaving here skips the save entirely, so storage and the stale flag stay
                        // as they were.
                        return;
                    }
                }
                
                CollectingDic[currCt][i].elementList.Add(newWord);
                // If no saved category matches, nothing is added, but the dictionary is still
                // written back below.
                break;
            }
        }

        // Truncating the shared stream keeps bytes from an earlier save out of this one.
        setMS.SetLength(0);
        bf.Serialize(setMS, CollectingDic);
        EncryptedPlayerPrefs.SetString("Collecting", Convert.ToBase64String(setMS.GetBuffer()));
		Debug.Log ("SAVED COLLECTING");
		isSetCollecting = true;
    }

    public List<Category> GetCollecting()
    {
        CountryType currCt = CountryManager.Instance.currCountryType;
        if (!isSetCollecting)  //캐싱을 쓸 수 있다.
        {
            return collectingDicCache[currCt];
        }

        collectingDicCache = GetCollectingDic();
        isSetCollecting = false;
        return collectingDicCache[currCt];
    }

    public bool IsAlreadyWord(string word)
    {
        // Every category of the current language is checked, so a word counts as collected
        // whatever category it sits under.
        List<Category> collectingLs = GetCollecting();

        for(int i =0; i<collectingLs.Count; i++)
        {
            for(int j=0; j<collectingLs[i].elementList.Count; j++)
            {
                if(word == collectingLs[i].elementList[j])
                {
                    return true;
                }
            }
        }

        return false;
    }

    public int GetCollectingDoneIdx(string word)
    {
        string category = CollectingManager.Instance.FindCategory(word);

        List<Category> myCollectLs = GetCollecting();
        List<Category> allCollectLs = CollectingManager.Instance.currCollectList;

        // Saved and full category lists are paired by position, so both must list categories in
        // the same order. A saved category at index 2 with 4 of 4 words returns 2; with 3 of 4
        // words the loop moves on.
        for (int i = 0; i < myCollectLs.Count; i++)
        {
            if (myCollectLs[i].name == category && myCollectLs[i].elementList.Count == allCollectLs[i].elementList.Count)
            {
                return i;
            }
        }

        // 99 signals that the word's category is not yet complete.
        return 99;
    }

    Dictionary<CountryType, List<Category>> GetCollectingDic()
    {
        if (!isSetCollecting)  //캐싱을 쓸 수 있다.
        {
            return collectingDicCache;
        }

        string collectingstr = EncryptedPlayerPrefs.GetString("Collecting");
        if (string.IsNullOrEmpty(collectingstr))  //처음 시작일경우만 패스
        {
            return InitCollectingDic();
        }
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(collectingstr));
        return (Dictionary<CountryType, List<Category>>)bf.Deserialize(ms);
    }

    Dictionary<CountryType, List<Category>> InitCollectingDic()
    {
		Debug.Log ("INIT COLLECTING~");
        Dictionary<CountryType, List<Category>> ret = new Dictionary<CountryType, List<Category>>();
        // Saved categories mirror the names and order of CollectingManager's full lists, each with
        // an empty word list, for every language found there.
        Dictionary<CountryType, List<Category>> collectDic = CollectingManager.Instance.collectDic;

        foreach(CountryType ct in collectDic.Keys)
        {
            ret.Add(ct, new List<Category>());

            for(int i=0; i<collectDic[ct].Count; i++)
            {
                Category newCategory = new Category();
                newCategory.elementList = new List<string>();
                newCategory.name = collectDic[ct][i].name;

                ret[ct].Add(newCategory);
            }
        }

        return ret;
    }

    #endregion

    #region Tutorial
    public TutorialStep GetTutorialStep()
    {
        // With nothing stored, the step is (TutorialStep)0.
        return (TutorialStep)EncryptedPlayerPrefs.GetInt("Tutorial", 0);
    }

    public void SetTutorialStep(TutorialStep tutoStep)
    {
        EncryptedPlayerPrefs.SetInt("Tutorial", (int)tutoStep);
    }
    #endregion

    #region Sound
    public bool GetSoundSetting()
    {
        // An unset value means on, since the default is 1.
        return (EncryptedPlayerPrefs.GetInt("Sound", 1) == 1) ? true : false;
    }

    public void SetSoundSetting(bool isOn)
    {
        EncryptedPlayerPrefs.SetInt("Sound", (isOn) ? 1 : 0);
    }
    #endregion

    #region CountryType
    public CountryType GetCountryType()
    {
        return (CountryType)EncryptedPlayerPrefs.GetInt("CountryType", 0);
    }

    public void SetCountryType(CountryType ct)
    {
        EncryptedPlayerPrefs.SetInt("CountryType", (int)ct);
    }
    #endregion

    #region 한국어 Special Tutorial을 입장했는가
    public bool GetCanKoreanSpecialTuto()
    {
        // The stored value is inverted. A value of 1, which is also the default, means the special
        // tutorial can still be entered, and SetCanKoreanSpecialTuto(true) stores 0 so this
        // returns false.
        return (EncryptedPlayerPrefs.GetInt("KoreanSpecialTuto", 1) == 1) ? true : false;
    }

    public void SetCanKoreanSpecialTuto(bool isDone)
    {
        EncryptedPlayerPrefs.SetInt("KoreanSpecialTuto", (isDone) ? 0 : 1);
    }
    #endregion


    #region 입장했던 스테이지인가

    public bool GetIsEnteredStage(int stageIdx)
    {
        // Only the highest entered index is kept, and the default -1 means no stage was entered.
        // With 2 stored, stages 0 to 2 return true and stage 3 returns false.
        int maxEnterStageIdx = EncryptedPlayerPrefs.GetInt("EnteredStageIdx", -1);

        if (stageIdx > maxEnterStageIdx)
        {
            return false;
        }

        return true;
    }

    public void SetIsEnteredStage(int enteredStageIdx)
    {
        // The given index replaces the stored one as is; no comparison with the old value is made.
        EncryptedPlayerPrefs.SetInt("EnteredStageIdx", enteredStageIdx);
    }

    #endregion

}
