/*
 * Loads the word-grid levels of each language from text assets. ChangeStageMap picks the Korean,
 * English or Japanese set, parses every asset into a list of LevelInfo and replaces stageList. The
 * getters then index stageList by stage and then by level. ChangeStageMap has to run before any
 * level lookup, since stageList starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One parsed level: answers holds ansCnt uppercase words, and problem holds a square grid of
/// uppercase cells indexed [row, column].
/// </summary>
public struct LevelInfo
{
    public int levelNum;
    public int ansCnt;
    public string[] answers;
    public string[,] problem;

    public LevelInfo(int levelNum, int ansCnt, string[] answers, string[,] problem)
    {
        this.levelNum = levelNum;
        this.ansCnt = ansCnt;
        this.answers = answers;
        this.problem = problem;
    }
}

public class StageMapManager : Singleton<StageMapManager>
{
    public TextAsset[] stageKor;
    public TextAsset[] stageEng;
    public TextAsset[] stageJpa;
    TextAsset[] curStage;

    public List<List<LevelInfo>> stageList;

    private void Awake()
    {
        if(this != Singleton<StageMapManager>.Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            stageList = new List<List<LevelInfo>>();
        }
    }

    /// <summary>
    /// Counts the assets for each language without parsing them; any other CountryType throws.
    /// </summary>
    public int GetStageCnt(CountryType ct)
    {
        switch (ct)
        {
            case CountryType.English:
                return stageEng.Length;
            case CountryType.Korean:
                return stageKor.Length;
            case CountryType.Japanese:
                return stageJpa.Length;
        }
        throw new UnityException("CountryType is Wrong!!!");
    }

    public bool IsOverThanMyCountry(CountryType ct, int stageIdx)
    {
        int countryStageLen = GetStageCnt(ct);
		Debug.Log ("ct: " + ct.ToString () + ", stageLen : " + countryStageLen + ", stgeIDx: " + stageIdx);
        // An index equal to or past the asset count is out of range: with 5 stages, index 5
        // returns true.
        if (stageIdx >= countryStageLen)
        {
            return true;
        }
        return false;
    }

    public void ChangeStageMap(CountryType ct)
    {
        // Clearing first makes stageList hold only the newly chosen language, and its position i
        // matches asset i.
        stageList.Clear();

        switch (ct)
        {
            case CountryType.Korean:
                curStage = stageKor;
                break;
            case CountryType.English:
                curStage = stageEng;
                break;
            case CountryType.Japanese:
                curStage = stageJpa;
                break;
            default:
                curStage = null;
                break;
        }

        // An unknown language leaves stageList empty after the error.
        if (curStage == null)
        {
            Debug.LogError("Stage can't load!!");
            return;
        }

        for (int i = 0; i < curStage.Length; i++)
        {
            stageList.Add(InitLevlesWithStage(i));
        }
    }

    /// <summary>
    /// Each line reads 'levelNum ansCnt answer... row...', separated by spaces, with the cells in a
    /// row separated by '/'. For '3 2 CAT DOG C/A/T D/O/G X/Y/Z', levelNum is 3 and the answers are
    /// CAT and DOG. The first row's 3 cells give a 3 by 3 grid built from the next three tokens.
    /// </summary>
    List<LevelInfo> InitLevlesWithStage(int stageIdx)
    {
        List<LevelInfo> Ret = new List<LevelInfo>();
        StringReader sr = new StringReader(curStage[stageIdx].text);

        while(true)
        {
            string line = sr.ReadLine();
            if(line == null)
            {
                break;
            }
            string[] lineSplit = line.Split(' ');
            int levelNum = int.Parse(lineSplit[0]);
            int ansCnt = int.Parse(lineSplit[1]);
            string[] answers = new string[ansCnt];
            int problemLen = lineSplit[2 + ansCnt].Split('/').Length;
            string[,] problem = new string[problemLen, problemLen];

            for (int i = 0; i < answers.Length; i++)
            {
                // A '/' inside an answer token means ansCnt is larger than the real number of
                // answers.
                if(lineSplit[i + 2].Contains("/"))
                {
                    throw new UnityException("AnsCnt is Wrong!1, " + levelNum);
                }
                answers[i] = lineSplit[i + 2].ToUpper();
            }

            for (int y = 0; y < problemLen; y++)
            {
                string[] lineSplitY = lineSplit[y + 2 + ansCnt].Split('/');
                // A row token without '/' means ansCnt is smaller than the real count, so an
                // answer was read as a row.
                if(lineSplitY.Length == 1)
                {
                    throw new UnityException("AnsCnt is Wrong!2, " + levelNum);
                }
                for (int x = 0; x < lineSplitY.Length; x++)
                {
                    problem[y, x] = lineSplitY[x].ToUpper();
                }
            }
            
            LevelInfo lv = new LevelInfo(levelNum, ansCnt, answers, problem);
            Ret.Add(lv);
        }
        return Ret;
    }

    public int GetCurrStageLevelCount()
    {
        // Indexes by GlobalValue.currStageIdx, so that stage must exist in the loaded language.
        return stageList[GlobalValue.currStageIdx].Count;
    }

    public int GetStageLevelCount(int stageIdx)
    {
        if(stageIdx >= stageList.Count)
        {
            Debug.LogError("Not have stage" + stageIdx);
            return 0;
        }
        return stageList[stageIdx].Count;
    }

    /// <summary>
    /// Returns the stored arrays themselves, so any change a caller makes alters the loaded level.
    /// </summary>
    public string[,] GetStageMap(int stageIdx, int levelIdx)
    {
        return stageList[stageIdx][levelIdx].problem;
    }

    public string[] GetAnswer(int stageIdx, int levelIdx)
    {
        return stageList[stageIdx][levelIdx].answers;
    }
}
