/*
 * Stores per-language player progress (coins, last stage and level, hint counters, all-clear
 * flag), collected words grouped by category, and video-ad bookkeeping, plus small settings kept
 * through EncryptedPlayerPrefs. Every data load and save checks newPrefsMgr.isInit: when it is
 * set, the data goes through NewPlayerPrefsManager; otherwise it is binary-serialized to files
 * under the persistent data path, and the user info and collection dictionaries are cached after
 * the first read. The per-language getters and setters use CountryManager's current country type
 * to pick an entry, load the whole dictionary, change that one entry and save the whole dictionary
 * back. Awake must run first, because it sets the file paths, the encryption keys and newPrefsMgr
 * that the other methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
{
    /// <summary>
    /// Set in Awake from Application.persistentDataPath; the three file paths below are built from
    /// it.
    /// </summary>
    private string baseFilePath;
    private string userInfoFilePath;
    private string collectingFilePath;
    private string adInfoFilePath;

    /// <summary>
    /// Last user info dictionary read from or saved to the file; null means the next GetUserInfoDic
    /// reads the file again. It is not consulted while newPrefsMgr.isInit is true.
    /// </summary>
    private Dictionary<CountryType, UserInfo> userInfoDicCache;
    private Dictionary<CountryType, List<Category>> collectingDicCache;
    /// <summary>
    /// Created in Awake; its isInit flag decides, on each load and save, whether data goes through
    /// it or through the binary files.
    /// </summary>
    private NewPlayerPrefsManager newPrefsMgr;

    private void Awake()
    {
        // A second copy destroys its own GameObject and returns before touching any state, so
        // paths, keys and newPrefsMgr are set up once, by the surviving instance.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        baseFilePath = Application.persistentDataPath;
        userInfoFilePath = baseFilePath + "/userInfo.bin";
        collectingFilePath = baseFilePath + "/collecting.bin";
        adInfoFilePath = baseFilePath + "/adInfo.bin";
        // Caches start empty, so the first read of each dictionary goes to its file.
        userInfoDicCache = null;
        collectingDicCache = null;
        ResetFlags();

        // Keys are handed to EncryptedPlayerPrefs here, before any setting is read or written
        // through it.
        EncryptedPlayerPrefs.keys = new string[5]
        {
            "KEY_PLACEHOLDER_1",
            "KEY_PLACEHOLDER_2",
            "KEY_PLACEHOLDER_3",
            "KEY_PLACEHOLDER_4",
            "KEY_PLACEHOLDER_5"
        };

        newPrefsMgr = new NewPlayerPrefsManager();
        // Only on Android does this class call InitNewPlayerPrefsMgr.
        if (Application.platform == RuntimePlatform.Android)
        {
            newPrefsMgr.InitNewPlayerPrefsMgr();
            // When the Korean and English entries compare equal under Equals, RepairUserInfo
            // rebuilds the entries and saves them.
            if (GetUserInfoDic()[CountryType.Korean].Equals(GetUserInfoDic()[CountryType.English]))
            {
                Debug.Log("OMG!!!");
                RepairUserInfo();
            }
        }

    }

    /// <summary>
    /// Replaces the Korean, English and Japanese entries with new UserInfo objects built from their
    /// old coin, hint and all-clear values. For English and Japanese, a last stage that
    /// StageMapManager reports as over that language's range is replaced by (stage count, 0); for
    /// example, with 30 English stages and a stored stage that IsOverThanMyCountry flags, the new
    /// value is StageLevel(30, 0).
    /// </summary>
    private void RepairUserInfo()
    {
        var dic = GetUserInfoDic();
        var myKoreanUI = dic[CountryType.Korean];
        var newKoreanUI = new UserInfo();
        newKoreanUI.InitUserInfo(myKoreanUI.coin, myKoreanUI.lastSL, myKoreanUI.hintInfo, myKoreanUI.isAllClear);

        var myEngUI = dic[CountryType.English];
        var newEngUI = new UserInfo();
        var enLastLevel = myEngUI.lastSL;
        if (Singleton<StageMapManager>.Instance.IsOverThanMyCountry(CountryType.English, myEngUI.lastSL.stageIdx))
        {
            enLastLevel = new StageLevel(Singleton<StageMapManager>.Instance.GetStageCnt(CountryType.English), 0);
        }
        newEngUI.InitUserInfo(myEngUI.coin, enLastLevel, myEngUI.hintInfo, myEngUI.isAllClear);

        var myJpUI = dic[CountryType.Japanese];
        var jpLastLevel = myJpUI.lastSL;
        UserInfo newJpUI = new UserInfo();
        if (Singleton<StageMapManager>.Instance.IsOverThanMyCountry(CountryType.Japanese, myJpUI.lastSL.stageIdx))
        {
            jpLastLevel = new StageLevel(Singleton<StageMapManager>.Instance.GetStageCnt(CountryType.Japanese), 0);
        }

        newJpUI.InitUserInfo(myJpUI.coin, jpLastLevel, myJpUI.hintInfo, myJpUI.isAllClear);

        dic[CountryType.Korean] = newKoreanUI;
        dic[CountryType.English] = newEngUI;
        dic[CountryType.Japanese] = newJpUI;
        // All three entries are saved together through SaveUserInfo, which follows the same isInit
        // branch as every other save.
        SaveUserInfo(dic);
    }

    public void ResetFlags()
    {
    }

    #region 모든 데이터 및 관련 데이터들 초기화 (게임 처음 시작한 상태로 초기화)
    /// <summary>
    /// Removes the three binary files, clears both caches so later reads rebuild defaults, and
    /// wipes PlayerPrefs. It does not call newPrefsMgr.
    /// </summary>
    public void DeleteAllData()
    {
        DeleteByFilePath(userInfoFilePath);
        DeleteByFilePath(collectingFilePath);
        DeleteByFilePath(adInfoFilePath);
        userInfoDicCache = null;
        collectingDicCache = null;

        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// A file that does not exist is skipped.
    /// </summary>
    private void DeleteByFilePath(string filePath)
    {
        FileInfo fileInfo = new FileInfo(filePath);

        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }
    }
    #endregion

    #region PlayerInfo 저장 및 불러오기
    public int GetCoin()
    {
        return GetUserInfoByCurrCountry().coin;
    }
    public StageLevel GetLastStageLevel()
    {
        return GetUserInfoByCurrCountry().lastSL;
    }
    public int[] GetHint()
    {
        return GetUserInfoByCurrCountry().hintInfo;
    }
    public bool GetAllClear()
    {
        return GetUserInfoByCurrCountry().isAllClear;
    }
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException if the current country type has no entry.
    /// </summary>
    private UserInfo GetUserInfoByCurrCountry()
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        return GetUserInfoDic()[currType];
    }

    /// <summary>
    /// Read-modify-write: the loaded dictionary holds the UserInfo objects, so the coin change
    /// lands in the dictionary that is then saved whole.
    /// </summary>
    public void SetCoin(int coin)
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, UserInfo> saveDic = GetUserInfoDic();
        saveDic[currType].coin = coin;
        SaveUserInfo(saveDic);
    }
    public void SetLastStageLevel(int lastStage, int lastLevel)
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, UserInfo> saveDic = GetUserInfoDic();
        StageLevel lastSL = new StageLevel(lastStage, lastLevel);

        saveDic[currType].lastSL = lastSL;
        SaveUserInfo(saveDic);
    }
    /// <summary>
    /// Adds add to the counter at idx in the current language's hint array. A null or empty array
    /// is first replaced by ansCnt zeros; for example, SetHint(4, 2, 1) on an empty array gives [0,
    /// 0, 1, 0]. When the array already has entries, ansCnt is ignored and idx must lie inside the
    /// existing length, or indexing throws.
    /// </summary>
    public void SetHint(int ansCnt, int idx, int add)
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, UserInfo> saveDic = GetUserInfoDic();

        int[] ansHint = saveDic[currType].hintInfo;

        if (ansHint == null || ansHint.Length == 0)
        {
            ansHint = new int[ansCnt];

            for (int i = 0; i < ansHint.Length; i++)
            {
                ansHint[i] = 0;
            }
        }

        ansHint[idx] += add;
        saveDic[currType].hintInfo = ansHint;
        SaveUserInfo(saveDic);
    }
    /// <summary>
    /// An empty array here makes the next SetHint allocate ansCnt fresh counters.
    /// </summary>
    public void ClearHint()
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, UserInfo> saveDic = GetUserInfoDic();
        saveDic[currType].hintInfo = new int[0];
        SaveUserInfo(saveDic);
    }
    public void SetAllClear(bool isAllClear)
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, UserInfo> saveDic = GetUserInfoDic();
        saveDic[currType].isAllClear = isAllClear;
        SaveUserInfo(saveDic);
    }

    /// <summary>
    /// On the file route, the cache is replaced by the saved dictionary before writing, so later
    /// reads return it without touching the file.
    /// </summary>
    private void SaveUserInfo(Dictionary<CountryType, UserInfo> saveDic)
    {
        if (newPrefsMgr.isInit)
        {
            newPrefsMgr.SetNewUserInfo(saveDic);
        }
        else
        {
            userInfoDicCache = saveDic;
            BinarySerialize(saveDic, userInfoFilePath);
        }
    }

    /// <summary>
    /// On the file route, each call returns the same cached dictionary instance, so callers that
    /// edit entries change the cache directly. A missing file is created from InitUserInfoDic; a
    /// file that fails to deserialize yields ErrorReturnDic's values, which are cached but not
    /// written back.
    /// </summary>
    public Dictionary<CountryType, UserInfo> GetUserInfoDic()
    {
        if (newPrefsMgr.isInit)
        {
            return newPrefsMgr.GetNewUserInfoDic();
        }
        else
        {
            if (userInfoDicCache != null)
                return userInfoDicCache;

            var userInfoDic = BinaryDeserialize<Dictionary<CountryType, UserInfo>>(userInfoFilePath, InitUserInfoDic(), ErrorReturnDic());
            userInfoDicCache = userInfoDic;
            return userInfoDic;
        }
    }

    /// <summary>
    /// Defaults for a new player in each of English, Korean and Japanese: 200 coins, StageLevel(0,
    /// 0), no hints, not all clear.
    /// </summary>
    private Dictionary<CountryType, UserInfo> InitUserInfoDic()
    {
        Dictionary<CountryType, UserInfo> userInfoDic = new Dictionary<CountryType, UserInfo>();
        UserInfo engUserInfo = new UserInfo();
        engUserInfo.InitUserInfo(200, new StageLevel(0, 0), new int[0], false);
        userInfoDic.Add(CountryType.English, engUserInfo);

        UserInfo koreanUserInfo = new UserInfo();
        koreanUserInfo.InitUserInfo(200, new StageLevel(0, 0), new int[0], false);
        userInfoDic.Add(CountryType.Korean, koreanUserInfo);

        UserInfo japUserInfo = new UserInfo();
        japUserInfo.InitUserInfo(200, new StageLevel(0, 0), new int[0], false);
        userInfoDic.Add(CountryType.Japanese, japUserInfo);


        return userInfoDic;
    }
    /// <summary>
    /// Used when the user info file exists but cannot be read: each language gets 3000 coins and
    /// StageLevel(10, 0).
    /// </summary>
    private Dictionary<CountryType, UserInfo> ErrorReturnDic()
    {
        Dictionary<CountryType, UserInfo> userInfoDic = new Dictionary<CountryType, UserInfo>();

        UserInfo koreanUserInfo = new UserInfo();
        koreanUserInfo.InitUserInfo(3000, new StageLevel(10, 0), new int[0], false);
        userInfoDic.Add(CountryType.Korean, koreanUserInfo);

        UserInfo engUserInfo = new UserInfo();
        engUserInfo.InitUserInfo(3000, new StageLevel(10, 0), new int[0], false);
        userInfoDic.Add(CountryType.English, engUserInfo);

        UserInfo japUserInfo = new UserInfo();
        japUserInfo.InitUserInfo(3000, new StageLevel(10, 0), new int[0], false);
        userInfoDic.Add(CountryType.Japanese, japUserInfo);

        return userInfoDic;
    }

    #endregion

    #region 수집한 단어들 저장 및 불러오기
    public List<Category> GetCollecting()
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        return GetCollectingDic()[currType];
    }
    /// <summary>
    /// Appends the word to the current language's category whose name matches
    /// CollectingManager.FindCategory. If no category matches, nothing is added, but the dictionary
    /// is still saved. Duplicates are not checked here; IsAlreadyWord does that.
    /// </summary>
    public void SetCollecting(string newWord)
    {
        CountryType currType = Singleton<CountryManager>.Instance.currCountryType;
        Dictionary<CountryType, List<Category>> saveDic = GetCollectingDic();
        string category = Singleton<CollectingManager>.Instance.FindCategory(newWord);

        for (int i = 0; i < saveDic[currType].Count; i++)
        {
            if (saveDic[currType][i].name == category)
            {
                saveDic[currType][i].elementList.Add(newWord);
                break;
            }
        }

        // The cache is set on both routes, but GetCollectingDic reads it only on the file route.
        collectingDicCache = saveDic;
        if (newPrefsMgr.isInit)
        {
            newPrefsMgr.SetNewCollectDic(saveDic);
        }
        else
        {
            BinarySerialize(saveDic, collectingFilePath);
        }
    }
    /// <summary>
    /// Missing and unreadable files both fall back to an empty collection built from
    /// CollectingManager's categories; only the missing case writes that collection to disk.
    /// </summary>
    public Dictionary<CountryType, List<Category>> GetCollectingDic()
    {
        if (newPrefsMgr.isInit)
        {
            return newPrefsMgr.GetNewCollectDic();
        }
        else
        {
            if (collectingDicCache != null)
                return collectingDicCache;

            var collectingDic = BinaryDeserialize(collectingFilePath, InitCollectingDic(), InitCollectingDic());
            collectingDicCache = collectingDic;
            return collectingDic;
        }
    }

    /// <summary>
    /// Mirrors CollectingManager.collectDic: the same country keys and category names in the same
    /// order, each with an empty element list. The order matters because GetCollectingDoneIdx
    /// compares categories by index with currCollectList.
    /// </summary>
    private Dictionary<CountryType, List<Category>> InitCollectingDic()
    {
        Dictionary<CountryType, List<Category>> defaultDic = new Dictionary<CountryType, List<Category>>();
        Dictionary<CountryType, List<Category>> categoryInfoDic = Singleton<CollectingManager>.Instance.collectDic;

        foreach (var countryType in categoryInfoDic.Keys)
        {
            defaultDic.Add(countryType, new List<Category>());

            for (int idx = 0; idx < categoryInfoDic[countryType].Count; idx++)
            {
                Category tempCategory = new Category();
                tempCategory.elementList = new List<string>();
                tempCategory.name = categoryInfoDic[countryType][idx].name;
                defaultDic[countryType].Add(tempCategory);
            }

        }

        return defaultDic;
    }


    /// <summary>
    /// Scans every category of the current language and compares each word by exact string
    /// equality.
    /// </summary>
    public bool IsAlreadyWord(string word)	// 해당 단어를 이미 수집하였는지 확인
    {
        List<Category> collectList = GetCollecting();

        for (int i = 0; i < collectList.Count; i++)
            for (int j = 0; j < collectList[i].elementList.Count; j++)
                if (word == collectList[i].elementList[j])
                    return true;

        return false;
    }

    /// <summary>
    /// Returns the index of the word's category when its collected count equals the count of the
    /// category at the same index in currCollectList, and 99 otherwise. For example, if the
    /// category sits at index 2 with 5 of 5 collected, the result is 2; with 4 of 5 it is 99. Call
    /// it after SetCollecting, so the new word is counted.
    /// </summary>
    public int GetCollectingDoneIdx(string word)	// 해당 단어를 수집함으로써 조사장에 완성한 목록 Index 반환
    {
        string categoryName = Singleton<CollectingManager>.Instance.FindCategory(word);
        List<Category> collectList = GetCollecting();
        List<Category> categoryAllSet = Singleton<CollectingManager>.Instance.currCollectList;

        for (int i = 0; i < collectList.Count; i++)
        {
            if (collectList[i].name == categoryName && collectList[i].elementList.Count == categoryAllSet[i].elementList.Count)
            {
                return i;
            }
        }

        return 99;
    }
    #endregion

    #region 동영상 광고 정보 저장 및 불러오기
    /// <summary>
    /// Unlike the other data, ad info has no cache.
    /// </summary>
    public void SetAdVideoInfo(AdVideoInfo adInfo)
    {
        if (newPrefsMgr.isInit)
        {
            newPrefsMgr.SetNewAdVideoInfo(adInfo);
        }
        else
        {
            BinarySerialize(adInfo, adInfoFilePath);
        }
    }

    /// <summary>
    /// Reads the file on each call. A missing or unreadable file yields a fresh default; only the
    /// missing case writes that default.
    /// </summary>
    public AdVideoInfo GetAdVideoInfo()
    {
        if (newPrefsMgr.isInit)
        {
            return newPrefsMgr.GetNewAdVideoInfo();
        }
        else
        {
            return BinaryDeserialize(adInfoFilePath, InitAdVideoInfo(), InitAdVideoInfo());
        }
    }

    /// <summary>
    /// Default: first ad not yet shown, zero ads today, and a reset time GlobalValue.adCoolTimeHour
    /// hours from now.
    /// </summary>
    private AdVideoInfo InitAdVideoInfo()
    {
        return new AdVideoInfo()
        {
            isFirstShowAd = true,
            todayAdCount = 0,
            resetTime = System.DateTime.Now.AddHours(GlobalValue.adCoolTimeHour)
        };
    }
    #endregion

    #region Binary Serialize, Deserialize
    /// <summary>
    /// FileMode.Create overwrites any existing file.
    /// </summary>
    private void BinarySerialize<T>(T t, string filePath)
    {
        BinaryFormatter binFormatter = new BinaryFormatter();
        FileStream fileStream = new FileStream(filePath, FileMode.Create);
        binFormatter.Serialize(fileStream, t);
        fileStream.Close();
    }

    /// <summary>
    /// A missing file is written with defaultT, and defaultT is returned. Any exception while
    /// reading or casting returns errorReturn and leaves the file unchanged.
    /// </summary>
    private T BinaryDeserialize<T>(string filePath, T defaultT = default(T), T errorReturn = default(T))
    {
        if (!File.Exists(filePath))
        {
            BinarySerialize(defaultT, filePath);
            return defaultT;
        }

        try
        {
            BinaryFormatter binFormatter = new BinaryFormatter();
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
            {
                return (T)binFormatter.Deserialize(fileStream);
            }
        }
        catch
        {
            return errorReturn;
        }
    }
    #endregion

    #region 게임 상태 관련 함수들(튜토리얼, 세팅)
    /// <summary>
    /// Stored as an int; reads 0 when never set.
    /// </summary>
    public TutorialStep GetTutorialStep()
    {
        return (TutorialStep)EncryptedPlayerPrefs.GetInt("Tutorial", 0);
    }
    public void SetTutorialStep(TutorialStep tutoStep)
    {
        EncryptedPlayerPrefs.SetInt("Tutorial", (int)tutoStep);
    }

    /// <summary>
    /// Reads as on when never set, since the default is 1.
    /// </summary>
    public bool GetSoundSetting()
    {
        return (EncryptedPlayerPrefs.GetInt("Sound", 1) == 1) ? true : false;
    }
    public void SetSoundSetting(bool isOn)
    {
        EncryptedPlayerPrefs.SetInt("Sound", (isOn) ? 1 : 0);
    }

    public CountryType GetCountryType()
    {
        return (CountryType) EncryptedPlayerPrefs.GetInt("CountryType", 0);
    }

    public void SetCountryType(CountryType ct)
    {
        EncryptedPlayerPrefs.SetInt("CountryType", (int)ct);
    }

    /// <summary>
    /// Stored inverted: SetCanKoreanSpecialTuto(true) writes 0, so this getter then returns false.
    /// An unset value reads as 1, which is true.
    /// </summary>
    public bool GetCanKoreanSpecialTuto()
    {
        return (EncryptedPlayerPrefs.GetInt("KoreanSpecialTuto", 1) == 1) ? true : false;
    }
    public void SetCanKoreanSpecialTuto(bool isDone)
    {
        EncryptedPlayerPrefs.SetInt("KoreanSpecialTuto", (isDone) ? 0 : 1);
    }

    /// <summary>
    /// True for every stage index up to and including the stored one. With nothing stored the value
    /// is -1, so stage 0 and above read as not entered.
    /// </summary>
    public bool GetIsEnteredStage(int stageIdx)
    {
        int enteredStageIdx = EncryptedPlayerPrefs.GetInt("EnteredStageIdx", -1);

        if (stageIdx > enteredStageIdx)
            return false;
        else
            return true;
    }
    public void SetIsEnteredStage(int enteredStageIdx)
    {
        EncryptedPlayerPrefs.SetInt("EnteredStageIdx", enteredStageIdx);
    }

    /// <summary>
    /// Kept under the key canShowCoinAdPopup; adds to the current count, which starts at 0.
    /// </summary>
    public void AddVisitedSelectLevel(int add)
    {
        int visitedScene = GetVisitedSelectLevel();
        EncryptedPlayerPrefs.SetInt("canShowCoinAdPopup", visitedScene + add);
    }
    public int GetVisitedSelectLevel()
    {
        return EncryptedPlayerPrefs.GetInt("canShowCoinAdPopup", 0);
    }

    /// <summary>
    /// Round-trips through DateTime.ToString and DateTime.Parse in the current culture. If never
    /// set, the getter returns the current time.
    /// </summary>
    public void SetCoinAdDateTime(System.DateTime dateTime)
    {
        EncryptedPlayerPrefs.SetString("coinAdTime", dateTime.ToString());
    }
    public System.DateTime GetCoinAdDateTime()
    {
        return System.DateTime.Parse(EncryptedPlayerPrefs.GetString("coinAdTime", System.DateTime.Now.ToString()));
    }

    /// <summary>
    /// Same string round-trip as the coin ad time, under its own key.
    /// </summary>
    public void SetIntersitialDateTime(System.DateTime dateTime)
    {
        EncryptedPlayerPrefs.SetString("intersitialTime", dateTime.ToString());
    }
    public System.DateTime GetIntersitialDateTime()
    {
        return System.DateTime.Parse(EncryptedPlayerPrefs.GetString("intersitialTime", System.DateTime.Now.ToString()));
    }

    /// <summary>
    /// Only a stored 1 counts as removed.
    /// </summary>
    public bool GetIsRemovedAd()
    {
        return EncryptedPlayerPrefs.GetInt("isRemovedAd", 0) == 1 ? true : false;
    }

    public void SetIsRemovedAd(bool isRemove)
    {
        EncryptedPlayerPrefs.SetInt("isRemovedAd", isRemove ? 1 : 0);
    }
    #endregion

    #region Android Notification
    /// <summary>
    /// Losing focus schedules the local pushes, and regaining focus cancels all pending
    /// notifications.
    /// </summary>
    public void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == false)
        {
            StartNotification();
        }
        else
        {
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        }
    }
    void OnApplicationQuit()
    {
        StartNotification();
    }
    /// <summary>
    /// Clears earlier notifications before AndroidSetLocalPushs schedules them again.
    /// </summary>
    void StartNotification()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        Assets.SimpleAndroidNotifications.NotificationManager.AndroidSetLocalPushs();
    }
    #endregion
}
