/*
 * Keeps per-language user progress, per-language word collections and ad-video counters in ES2
 * files, with an in-memory cache of each. InitNewPlayerPrefsMgr must run first: it copies missing
 * data over from PlayerPrefsManager once, then fills the caches, falling back to
 * PlayerPrefsManager again for any entry that fails to load. The getters return those caches, and
 * the setters replace them and write every entry back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewPlayerPrefsManager {
    /// <summary>
    /// False while InitNewPlayerPrefsMgr is running and true once the caches are filled.
    /// </summary>
    public bool isInit { get; private set; }

    //cache...
	private bool isFirst;
	private Dictionary<CountryType, UserInfo> userDicCache;
    private Dictionary<CountryType, List<Category>> collectDicCache;
    private AdVideoInfo adVideoCache;

    //identifier...
	private string userInfoName = "userInfo.txt";
	/// <summary>
	/// User data and collections are stored in their files under one tag per language, built as
	/// name + "?tag=" + language, with "category" appended for collections.
	/// </summary>
	private string collectionName = "collection.txt";
	private string adinfoName = "adInfoName.txt";

	public void InitNewPlayerPrefsMgr() {
        isInit = false;

        // Loads the caches directly when the migration flag is set and all three files exist;
        // otherwise each missing file is first rebuilt from PlayerPrefs.
        if (ES2_Load<bool>("migrateDone", false) && IsExitsAll()) {
            LoadCaches();
        }
        else {
            Debug.Log("[MELMEMEX] MIGRATE~~");
            MigratePlayerPrefs();
            LoadCaches();
        }

        isInit = true;
	}

    /// <summary>
    /// True only when all three files exist, so a single missing file is enough to rerun the
    /// migration.
    /// </summary>
    private bool IsExitsAll() {
        if (ES2.Exists(userInfoName) && ES2.Exists(collectionName) && ES2.Exists(adinfoName))
            return true;

        return false;
    }

    /// <summary>
    /// Each file is rebuilt from PlayerPrefs only if it is absent, so saved data that already
    /// exists is not overwritten here.
    /// </summary>
    private void MigratePlayerPrefs() {
        //마이그레이션이 필요할때...
        if (!ES2.Exists(userInfoName)) {
            var userDic = PlayerPrefsManager.Instance.GetUserInfoDic();
            foreach (var e in userDic) {
                // A null hint array is replaced by an empty one before saving.
                if (e.Value.hintInfo == null)
                    e.Value.hintInfo = new int[0];

                ES2.Save(e.Value, userInfoName + "?tag=" + e.Key);
            }

            userDicCache = userDic;
        }


        if (!ES2.Exists(collectionName)) {
            var collectDic = PlayerPrefsManager.Instance.GetCollectingDic();
            foreach (var e in collectDic) {
                var curCountryList = e.Value;

                for (int i = 0; i < curCountryList.Count; i++) {
                    ES2.Save(e.Value, collectionName + "?tag=" + e.Key + "category");
                }
            }

            collectDicCache = collectDic;
        }

        if (!ES2.Exists(adinfoName)) {
            var adb = PlayerPrefsManager.Instance.GetAdVideoInfo();
            ES2.Save(adb, adinfoName);

            adVideoCache = adb;
        }

        // Setting this flag lets the next start skip migration, as long as all three files are
        // still present.
        ES2.Save(true, "migrateDone");
        PlayerPrefs.Save();
    }

    private void LoadCaches() {
        // The caches are rebuilt from scratch, which replaces whatever MigratePlayerPrefs put into
        // them.
        userDicCache = new Dictionary<CountryType, UserInfo>();
        collectDicCache = new Dictionary<CountryType, List<Category>>();

        // If the loaded ad info is null, the PlayerPrefs copy is saved to the file and used
        // instead.
        var adb = ES2.Load<AdVideoInfo>(adinfoName);
        if (adb != null) {
            adVideoCache = adb;
        } else {
            Debug.Log("[MELMEMEX] LOAD FAIL AD VIDEO INFO..");

            //exception handling
            adb = PlayerPrefsManager.Instance.GetAdVideoInfo();
            ES2.Save(adb, adinfoName);
            adVideoCache = adb;
        }

        //userInfo, collection... initial Setting...
        foreach (CountryType ct in Enum.GetValues(typeof(CountryType))) {
            // Enum.GetValues also yields NONE, which has no saved data and is skipped.
            if (ct == CountryType.NONE)
                continue;

            var ui = ES2.Load<UserInfo>(userInfoName + "?tag=" + ct);
            if (ui != null) {
                userDicCache.Add(ct, ui);
            } else {
                Debug.Log("[MELMEMEX] LOAD FAIL USER INFO..");

                //exception handling
                var userDic = PlayerPrefsManager.Instance.GetUserInfoDic();
                foreach (var val in userDic) {
                    if (val.Key != ct)
                        continue;

                    if (val.Value.hintInfo == null)
                        val.Value.hintInfo = new int[0];

                    ES2.Save(val.Value, userInfoName + "?tag=" + val.Key);
                }

                // After a failed load only this language is rebuilt from PlayerPrefs; the others keep
                // their saved data.
                userDicCache.Add(ct, userDic[ct]);
            }

            // Each collection is read as a list of Category under the per-language tag the savers
            // write.
            var collectInfo = ES2.LoadList<Category>(collectionName + "?tag=" + ct + "category");
            if (collectInfo != null) {
                collectDicCache.Add(ct, collectInfo);
            } else {
                Debug.Log("[MELMEMEX] LOAD FAIL COLLECTION INFO..");

                //exception handling
                var collectDic = PlayerPrefsManager.Instance.GetCollectingDic();
                foreach (var val in collectDic) {
                    if (val.Key != ct)
                        continue;

                    var curCountryList = val.Value;

                    for (int i = 0; i < curCountryList.Count; i++) {
                        ES2.Save(val.Value, collectionName + "?tag=" + val.Key + "category");
                    }
                }

                // The collection of this language alone is rebuilt the same way.
                collectDicCache.Add(ct, collectDic[ct]);
            }
        }
    }

    private Dictionary<CountryType, UserInfo> LoadUserDic() {
        return ES2.LoadDictionary<CountryType, UserInfo>(userInfoName);
    }

	/// <summary>
	/// Returns the cache, which is null until InitNewPlayerPrefsMgr has loaded it.
	/// </summary>
	public Dictionary<CountryType, UserInfo> GetNewUserInfoDic() {
        if (userDicCache != null)
            return userDicCache;

        return null;
	}

	public Dictionary<CountryType, List<Category>> GetNewCollectDic() {
        if (collectDicCache != null)
            return collectDicCache;

        return null;
	}

	public AdVideoInfo GetNewAdVideoInfo() {
        if (adVideoCache != null)
            return adVideoCache;

        return null;
	}

	/// <summary>
	/// The passed dictionary itself becomes the cache, and each language is written under its own
	/// tag.
	/// </summary>
	public void SetNewUserInfo(Dictionary<CountryType, UserInfo> saveDic) {
		userDicCache = saveDic;

        foreach (var e in userDicCache) {
            ES2.Save(e.Value, userInfoName + "?tag=" + e.Key);
        }

        PlayerPrefs.Save();
	}

	/// <summary>
	/// Each language's category list is written under its own tag, and PlayerPrefs.Save runs
	/// afterwards.
	/// </summary>
	public void SetNewCollectDic(Dictionary<CountryType, List<Category>> saveDic) {
		collectDicCache = saveDic;

        foreach (var e in collectDicCache) {
            var curCountryList = e.Value;

            for (int i = 0; i < curCountryList.Count; i++)
                ES2.Save(e.Value, collectionName + "?tag=" + e.Key + "category");
        }
        PlayerPrefs.Save();
	}

	public void SetNewAdVideoInfo(AdVideoInfo saveAdVideoInfo) {
        ES2.Save(saveAdVideoInfo, adinfoName);
        PlayerPrefs.Save();
	}

    /// <summary>
    /// Returns defaultValue when the identifier has no saved entry; for example,
    /// ES2_Load("migrateDone", false) gives false on a first run.
    /// </summary>
    public static T ES2_Load<T>(string identifier, T defaultValue) {
        var result = defaultValue;
        if (ES2.Exists(identifier))
            result = ES2.Load<T>(identifier);

        return result;
    }

    /// <summary>
    /// Does the same lookup as ES2_Load, with a list type passed as T.
    /// </summary>
    public static T ES2_Load_List<T>(string identifier, T defulatList) {
        var result = defulatList;
        if (ES2.Exists(identifier))
            result = ES2.Load<T>(identifier);

        return result;
    }
}
