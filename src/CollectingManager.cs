/*
 * Parses one collection text per language into lists of named word categories, keeps the chosen
 * language's list in currCollectList and answers word lookups against it. The singleton survives
 * scene loads and destroys later duplicates. ChangeCurrCountryCollectList must be called before
 * any lookup, because currCollectList stays null until then.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class Category {
    public string name;
    public List<string> elementList;
}

public class CollectingManager : Singleton<CollectingManager> {
    [SerializeField]
    private TextAsset collectTextAsset;
    [SerializeField]
    private TextAsset collectKor;
    [SerializeField]
    private TextAsset collectEng;
    [SerializeField]
    private TextAsset collectJpa;

    public Dictionary<CountryType, List<Category>> collectDic;
    public List<Category> currCollectList;

    private void Awake() {
        if (Instance != this) {
            Destroy(gameObject);
        } else {
            DontDestroyOnLoad(gameObject);

            // Only the three languages get keys, so passing NONE to ChangeCurrCountryCollectList
            // throws KeyNotFoundException.
            collectDic = new Dictionary<CountryType, List<Category>>();
            collectDic.Add(CountryType.Korean, InitCollectingSource(collectKor));
            collectDic.Add(CountryType.English, InitCollectingSource(collectEng));
            collectDic.Add(CountryType.Japanese, InitCollectingSource(collectJpa));
        }
    }

    public void ChangeCurrCountryCollectList(CountryType ct) {
        currCollectList = collectDic[ct];
    }

    /// <summary>
    /// Reads the text line by line. A line starting with '*' opens a new category named by the rest
    /// of that line, and every other non-empty line is stored in upper case as a word of the open
    /// category. For the lines "*Fruit", "apple" and "pear", the result is one category, Fruit,
    /// holding APPLE and PEAR.
    /// </summary>
    private List<Category> InitCollectingSource(TextAsset curCollectTextAsset) {
        var stringReader = new StringReader(curCollectTextAsset.text);
        var categoryList = new List<Category>();

        Category category = null;

        while (true) {
            var currLine = stringReader.ReadLine();
            // The end of the text flushes the last open category, because no further '*' line
            // comes to close it.
            if (currLine == null) {
                if (category != null)
                    categoryList.Add(category);

                break;
            }

            if (currLine.Length == 0)
                continue;

            var isCategory = currLine[0] == '*';
            if (isCategory) {
                if (category != null) {
                    categoryList.Add(category);
                    category = null;
                }

                category = new Category();
                category.name = currLine.Substring(1, currLine.Length - 1);
                category.elementList = new List<string>();
            } else {
                category.elementList.Add(currLine.ToUpper());
            }
        }

        return categoryList;
    }

    /// <summary>
    /// Scans the categories in list order and returns the first one that holds an exact,
    /// case-sensitive match. Because stored words are upper case, lowercase input never matches,
    /// and a miss gives an empty string.
    /// </summary>
    public string FindCategory(string word) {
        for (int i = 0; i < currCollectList.Count; i++) {
            for (int j = 0; j < currCollectList[i].elementList.Count; j++) {
                if (currCollectList[i].elementList[j] == word)
                    return currCollectList[i].name;
            }
        }
        return string.Empty;
    }

    public bool IsCollectingWord(string word) {
        for (int i = 0; i < currCollectList.Count; i++) {
            for (int j = 0; j < currCollectList[i].elementList.Count; j++) {
                if (word == currCollectList[i].elementList[j])
                    return true;
            }
        }

        return false;
    }

    public string[] GetAllWordByIdx(int idx) {
        return currCollectList[idx].elementList.ToArray();
    }
}
