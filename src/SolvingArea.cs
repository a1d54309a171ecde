/*
 * Runs a letter-grid word puzzle. InitSolvingArea lays out pooled answer cells and letter blocks
 * from a map. Update then turns mouse down and up into a drag: PressedCheckTextBlock appends
 * neighboring blocks to the word, and release hands the word to UnPressAndCheckTextBlocks. A match
 * moves its blocks into the answer's cells, may record a collectible word, and clears the level
 * once every answer is found. Repeated misses are counted, and CheckNotice uses a backtracking
 * search to warn when no remaining answer can still be traced.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SolvingArea : MonoBehaviour
{
    /// <summary>
    /// False until InitSolvingArea finishes and again after ReleaseSolvingArea; Update ignores
    /// input while it is false.
    /// </summary>
    public bool isInit { get; private set; }
    public bool isPressed { get; set; }

    /// <summary>
    /// Set when a collect effect starts for the matched word and cleared on the next release; its
    /// value is passed to ClearGame.
    /// </summary>
    public bool isEffecting { get; private set; }
    public bool isWaitingResult { get; set; }

    [SerializeField] private ExampleBlock[] examplePrefabs;
    [SerializeField] private AnswerCellRoot ansCellPrefab;
    [SerializeField] private Text showText;
    [SerializeField] private Transform ansCellParent;
    [SerializeField] private CollectEffect collectEffect;
    [SerializeField] private TouchParticle touchParticle;

    [SerializeField] private Animator resetButtonAni;
    [SerializeField] private Animator hintButtonAni;
    [SerializeField] private float hintRotateStartTime;
    [SerializeField] private float hintRotateInterval;

    /// <summary>
    /// Number of consecutive identical wrong words after which the gameRule1 toast is shown.
    /// </summary>
    [SerializeField] private int wrongCntMax;

    private ObjectPool<ExampleBlock> examplePool;
    private ObjectPool<AnswerCellRoot> ansCellPool;

    private List<ExampleBlock> exampleList;
    private List<AnswerCellRoot> ansList;

    private int mapSize;
    private string[] answers;
    private List<string> ansDoneList;
    private string showString;
    private string currAnswer;
    private ExampleBlock prevBlock;
    private List<ExampleBlock> selectedBlock;

    /// <summary>
    /// Index into answers and ansList of the latest match; 99 is the value set before any match.
    /// </summary>
    private int currAnsIdx;
    private float scaler;
    /// <summary>
    /// Index of a finished collection waiting to be shown; 99 means none is pending.
    /// </summary>
    private int showCollectingDoneIdx;

    /// <summary>
    /// CheckNotice sets this false when an answer became traceable during a pending check. Init,
    /// reset, or a repeated dead end set it back to true.
    /// </summary>
    public bool canFindAnswer;
    private bool isCheckOnce;
    private int currWrongCnt;
    private string currWrongWord;
    private string currWord;

    private float playTime;
    private bool isFirstHintRot;

    private static Comparison<string> cm;

    /// <summary>
    /// Blocks on the path currently being explored by FindAnswer, so that a block is not reused
    /// within one traced word.
    /// </summary>
    private List<ExampleBlock> canAnswerCheckList = new List<ExampleBlock>();

    void Awake()
    {
        // The prefab is picked by country type, with value 1 selecting the first entry.
        examplePool = new ObjectPool<ExampleBlock>(examplePrefabs[(int)Singleton<CountryManager>.Instance.currCountryType - 1], "Example", transform, 10, 6);
        ansCellPool = new ObjectPool<AnswerCellRoot>(ansCellPrefab, "ansCell", ansCellParent, 3, 2);

        exampleList = new List<ExampleBlock>();
        ansList = new List<AnswerCellRoot>();
        selectedBlock = new List<ExampleBlock>();
        ansDoneList = new List<string>();

        isInit = false;
    }

    void Update()
    {
        if (!isInit) return;

        if (Input.GetMouseButtonDown(0))
            SetIsPressed(true);

        if (Input.GetMouseButtonUp(0))
            SetIsPressed(false);

        CheckHintButtonEffect();
    }

    public void SetIsPressed(bool isPress)
    {
        // True only when the requested state differs from the current one, so each drag's release
        // is evaluated once.
        if (isPressed == !isPress)
        {
            isPressed = isPress;

            if (!isPressed)
            {
                touchParticle.OffParticle();
                UnPressAndCheckTextBlocks();
            }
        }
    }

    /// <summary>
    /// The hint button first rotates after hintRotateStartTime seconds, then every
    /// hintRotateInterval seconds; ResetTextBlocks restarts the timer.
    /// </summary>
    private void CheckHintButtonEffect()
    {
        playTime += Time.deltaTime;

        if (isFirstHintRot)
        {
            if (playTime >= hintRotateStartTime)
            {
                hintButtonAni.Play("Rotate10");
                playTime = 0.0f;
                isFirstHintRot = false;
            }
        }
        else
        {
            if (playTime >= hintRotateInterval)
            {
                hintButtonAni.Play("Rotate10");
                playTime = 0.0f;
            }
        }
    }

    public void InitSolvingArea(string[,] map, string[] answers)
    {
        // The larger map dimension sets the grid size, which the layout tables below handle only
        // for 2 to 6.
        mapSize = Mathf.Max(map.GetLength(0), map.GetLength(1));
        this.answers = answers;
        showString = string.Empty;
        currAnswer = string.Empty;
        isPressed = false;
        isEffecting = false;
        isWaitingResult = false;
        showCollectingDoneIdx = 99;
        currAnsIdx = 99;
        scaler = 1.0f;

        playTime = 0.0f;
        isFirstHintRot = true;

        canFindAnswer = true;
        isCheckOnce = false;
        currWrongCnt = 0;
        currWrongWord = string.Empty;

        // The font is picked from the first answer before InitAnswerCells sorts the array in
        // place. Since the array is the same reference, that sort also reorders the caller's
        // array.
        showText.font = Singleton<CountryManager>.Instance.GetCurrFontByCurrCountry(answers[0]);

        // Answer cells come first because InitAnswerCells computes scaler, which InitCorrection
        // passes to every block.
        InitAnswerCells();
        InitCorrection(mapSize, map);

        // Stored hints are reapplied only on the last stage, matching UseHint, which saves them
        // only there.
        if (GameUtil.IsLastStage())
        {
            ApplyHint();
        }

        isInit = true;
    }

    /// <summary>
    /// Each block and cell is released before being pushed back to its pool, then the lists are
    /// cleared so the next InitSolvingArea starts empty.
    /// </summary>
    public void ReleaseSolvingArea()
    {
        for (int i = 0; i < exampleList.Count; i++)
        {
            exampleList[i].ReleaseExampleBlock();
            examplePool.Push(exampleList[i]);
        }

        for (int i = 0; i < ansList.Count; i++)
        {
            ansList[i].ReleaseAnswerCell();
            ansCellPool.Push(ansList[i]);
        }

        collectEffect.ReleaseCollectEffect();

        hintButtonAni.transform.localRotation = Quaternion.identity;

        resetButtonAni.transform.localPosition = new Vector2(170, -40);
        resetButtonAni.transform.localScale = Vector3.one;

        exampleList.Clear();
        ansList.Clear();
        ansDoneList.Clear();

        isInit = false;
    }

    private void InitCorrection(int mapSize, string[,] map)
    {
        int blockWidth = GetBlockWidthFromMapSize(mapSize);
        Vector2 startPos = GetStartPosFromMapSize(mapSize);

        int width = blockWidth + 10;
        int height = -blockWidth - 20;

        for (int y = 0; y < mapSize; y++)
        {
            for (int x = 0; x < mapSize; x++)
            {
                // "0" marks an empty square; any other string becomes a block at grid position (x,
                // y).
                if (map[y, x] != "0")
                {
                    ExampleBlock block = examplePool.Pop();
                    // Blocks step right by blockWidth+10 and down by blockWidth+20. E.g. mapSize 3
                    // gives width 170 starting at (-180, 340), so x=1, y=2 lands at (0, -40).
                    block.InitExampleBlock(map[y, x], blockWidth, new Pos2(x, y), new Vector2(startPos.x + (width * x), startPos.y + (height * y)), this, scaler);
                    exampleList.Add(block);
                }
            }
        }
    }

    /// <summary>
    /// Sizes outside 2 to 6 log an error and give width 0 here and start position zero below.
    /// </summary>
    private int GetBlockWidthFromMapSize(int mapSize)
    {
        if (mapSize == 2)
            return 250;
        else if (mapSize == 3)
            return 170;
        else if (mapSize == 4)
            return 125;
        else if (mapSize == 5)
            return 100;
        else if (mapSize == 6)
            return 80;
        else
        {
            Debug.LogError("맵 사이즈가 올바르지 않습니다!!!");
            return 0;
        }
    }

    private Vector2 GetStartPosFromMapSize(int mapSize)
    {
        if (mapSize == 2)
            return new Vector2(-130, 290);
        else if (mapSize == 3)
            return new Vector2(-180, 340);
        else if (mapSize == 4)
            return new Vector2(-200, 350);
        else if (mapSize == 5)
            return new Vector2(-220, 390);
        else if (mapSize == 6)
            return new Vector2(-225, 400);
        else
        {
            Debug.LogError("맵 사이즈가 올바르지 않습니다!!!");
            return Vector2.zero;
        }
    }

    private void InitAnswerCells()
    {
        int cellMaxCount = answers.Length;
        int yStartPos = -210;

        // Sorted alphabetically, then by length with the longest first, so index 0 holds a longest
        // answer; answers and ansList share this order afterwards.
        Array.Sort(answers);
        Array.Sort(answers, (x, y) => {
            return y.Length.CompareTo(x.Length);
        });

        int horSign = -1;
        int horCount = 0;
        int currCellCount = 0;
        int maxLetterCount = 0;

        for (int i = 0; i < answers.Length; i++)
            maxLetterCount += answers[i].Length;

        // Total letters pick the scale: over 30 gives 0.58, over 25 or more than 6 answers gives
        // 0.65, over 9 gives 0.8, and otherwise it stays 1.0.
        if (maxLetterCount > 30)
            scaler = 0.58f;
        else if (maxLetterCount > 25 || answers.Length > 6)
            scaler = 0.65f;
        else if (maxLetterCount > 9)
            scaler = 0.8f;

        int horLetterCount = 0;
        // With six or more answers, cells sit in pairs. Each pair's combined length is checked
        // when the next pair starts: over 10 forces 0.58, over 5 caps at 0.65, and otherwise caps
        // at 0.8. At i=0 the count is still 0, so the scale never exceeds 0.8 here.
        if (answers.Length >= 6)
        {
            for (int i = 0; i < answers.Length; i++)
            {
                if (i % 2 == 0)
                {
                    if (horLetterCount > 10)
                    {
                        scaler = 0.58f;
                        break;
                    }
                    else if (horLetterCount > 5)
                    {
                        if (scaler > 0.65f) scaler = 0.65f;
                    }
                    else
                    {
                        if (scaler > 0.8f) scaler = 0.8f;
                    }

                    horLetterCount = 0;
                }

                horLetterCount += answers[i].Length;
            }
        }

        // Row spacing shrinks with the scale, e.g. scaler 0.65 gives 90 x 0.75 = 67.5.
        float height = 90.0f * Mathf.Clamp((scaler + 0.1f), 0.0f, 1.0f);

        for (int i = 0; i < answers.Length; i++)
        {
            AnswerCellRoot newCell = ansCellPool.Pop();

            // The bound is 6 minus the answer count, and that many cells take full centered rows.
            // For example, 4 answers give 2 rows and then one pair, 5 answers give 1 row and then
            // pairs, 6 or more are all paired, and 3 or fewer are all single rows.
            if (i < cellMaxCount - (2 * (cellMaxCount - 3)))
            {
                newCell.InitAnswerCell(answers[i].Length, answers[i], new Vector2(0, yStartPos - (height * i)), scaler);
                currCellCount = i + 1;
                ansList.Add(newCell);
                continue;
            }

            // After two cells the next pair starts a new row; currCellCount already equals the
            // number of single rows placed above.
            if (horCount == 2)
            {
                currCellCount++;
                horCount = 0;
            }

            // Cells alternate left and right of center, each offset by 20*scaler plus half its
            // width. E.g. scaler 0.8, spacing 60 and 4 letters give x = -(16 + 120) = -136 for the
            // left cell.
            newCell.InitAnswerCell(answers[i].Length, answers[i], new Vector2((20 * scaler * horSign) + (newCell.GetSpace() * answers[i].Length / 2f * horSign), yStartPos - (height * currCellCount)), scaler);

            horSign = -horSign;
            horCount++;

            if (newCell.rootWidth * scaler > Screen.width / 2)
            {
                Debug.Log("OVER!");
            }

            ansList.Add(newCell);
        }
    }

    public void PressedCheckTextBlock(ExampleBlock block)
    {
        if (!isPressed) return;

        // Touch areas of all blocks shrink to 0.55 when a drag starts and are restored to 1 on
        // release.
        if (selectedBlock.Count == 0)
        {
            for (int i = 0; i < exampleList.Count; i++)
            {
                exampleList[i].SetRayTouchArea(0.55f);
            }
        }

        for (int i = 0; i < exampleList.Count; i++)
        {
            // Only a block found in exampleList and adjacent to the previous one is appended;
            // anything else leaves the selection unchanged.
            if (block == exampleList[i])
            {
                // 범위체크
                if (!IsInRange(block)) return;

                block.PressBlockEffect();

                prevBlock = block;
                currAnswer += block.myText;

                selectedBlock.Add(block);

                if (selectedBlock.Count == 1)
                {
                    touchParticle.OnParticle();
                }

                // 텍스트 글자 표시
                AddAndShowAnswerText(exampleList[i].myText);
                break;
            }
        }
    }

    /// <summary>
    /// Allows any of the eight neighbors: from (2,2), moving to (3,3) passes and moving to (4,2)
    /// fails. The first block of a drag is always accepted because prevBlock is null.
    /// </summary>
    private bool IsInRange(ExampleBlock block)
    {
        if (prevBlock != null)
        {
            if (Mathf.Abs(prevBlock.myPos.x - block.myPos.x) > 1 ||
                Mathf.Abs(prevBlock.myPos.y - block.myPos.y) > 1) return false;
        }

        return true;
    }

    private void AddAndShowAnswerText(string addText)
    {
        // The display text separates letters with spaces, while currWord joins them, e.g. C, A, T
        // show as "C A T" and form "CAT".
        if (showString == string.Empty)
            showString = addText;
        else
            showString = showString + " " + addText;

        currWord = currWord + addText;

        showText.text = showString;
    }

    public void UnPressAndCheckTextBlocks()
    {
        if (selectedBlock.Count == 0) return;

        if (CheckInAnswers())
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.CardAnswer, 0.4f);
            currWrongCnt = 0;
            // DisappearAnsBlock relies on currAnsIdx set by CheckInAnswers, and CheckCollectWord
            // needs currAnswer and selectedBlock, so both run before that state is cleared below.
            DisappearAnsBlock();
            CheckCollectWord();

            if (IsClaerLevel())
                Singleton<InGameController>.Instance.ClearGame(isEffecting);
        }
        else
        {
            // Repeating the previous wrong word raises the count, e.g. the same miss twice gives
            // 2; a different word resets it to 0.
            if (currWrongCnt > 0)
                currWrongCnt = currWrongWord == currWord ? currWrongCnt + 1 : 0;
            else
            {
                currWrongWord = currWord;
                currWrongCnt++;
            }

            for (int i = 0; i < exampleList.Count; i++)
            {
                if (exampleList[i].isDone) continue;

                if (exampleList[i].isUsed)
                {
                    exampleList[i].UnPressBlockEffect(false);
                }
            }
        }

        for (int i = 0; i < exampleList.Count; i++)
        {
            exampleList[i].SetRayTouchArea(1);
        }

        currWord = string.Empty;
        showText.text = string.Empty;
        showString = string.Empty;
        isEffecting = false;
        selectedBlock.Clear();
        prevBlock = null;
        currAnswer = string.Empty;

        if (!IsClaerLevel())
            CheckNotice();
    }

    private bool CheckInAnswers()
    {
        for (int i = 0; i < answers.Length; i++)
        {
            // Matching compares the upper-cased answer with the exact joined block texts.
            if (answers[i].ToUpper() == currAnswer)
            {
                for (int j = 0; j < ansDoneList.Count; j++)
                {
                    // A word already in ansDoneList returns false, so finding it again is treated
                    // as a miss.
                    if (ansDoneList[j] == answers[i])
                        return false;
                }

                currAnsIdx = i;
                ansDoneList.Add(answers[i]);
                return true;
            }
        }
        return false;
    }

    private bool IsClaerLevel()
    {
        if (ansDoneList.Count == answers.Length)
            return true;

        return false;
    }

    private void CheckCollectWord()
    {
        if (!Singleton<CollectingManager>.Instance.IsCollectingWord(currAnswer) || Singleton<PlayerPrefsManager>.Instance.IsAlreadyWord(currAnswer))
            return;

        Singleton<PlayerPrefsManager>.Instance.SetCollecting(currAnswer);

        int collectIdx = Singleton<PlayerPrefsManager>.Instance.GetCollectingDoneIdx(currAnswer);
        // 99 means the save completed no collection. Otherwise the done popup is scheduled by
        // method name after 2 seconds, so the Invoke string must match ShowCollectingDonePoup.
        if (collectIdx != 99)
        {
            isWaitingResult = true;
            showCollectingDoneIdx = collectIdx;
            Invoke("ShowCollectingDonePoup", 2.0f);
        }

        collectEffect.StartCollectEffect(ansList[currAnsIdx].transform.localPosition, currAnswer.Length, scaler, selectedBlock.ToArray());
        isEffecting = true;
    }

    public void ShowCollectingDonePoup()
    {
        // Shows the popup only if one is pending and isWaitingResult is still set, then clears the
        // pending index so it shows once.
        if (showCollectingDoneIdx != 99 && isWaitingResult)
        {
            Singleton<PopupManager>.Instance.ShowCollectDonePopup(showCollectingDoneIdx, this);
            showCollectingDoneIdx = 99;
        }
    }

    private void DisappearAnsBlock()
    {
        AnswerCellRoot ansRoot = ansList[currAnsIdx];
        for (int i = 0; i < selectedBlock.Count; i++)
        {
            selectedBlock[i].UnPressBlockEffect(true);
            // The i-th selected block moves into the i-th cell of the matched answer, and marking
            // the cell keeps UseHint from opening it.
            selectedBlock[i].MoveToAnswerCell(ansRoot.GetPositionFromIndex(i));
            ansRoot.cellList[i].isOnExampleBlock = true;
        }
    }

    /// <summary>
    /// Resets every block and clears answer-cell occupancy, found answers and notice counters, and
    /// stops the reset button's jumping.
    /// </summary>
    public void ResetTextBlocks()
    {
        for (int i = 0; i < exampleList.Count; i++)
        {
            exampleList[i].ResetExampleBlock();
        }

        for (int i = 0; i < ansList.Count; i++)
        {
            ansList[i].ClearIsOnExampleBlock();
        }

        ansDoneList.Clear();

        playTime = 0.0f;
        canFindAnswer = true;
        isCheckOnce = false;
        currWrongCnt = 0;
        currWrongWord = string.Empty;
        resetButtonAni.SetBool("isJumping", false);
    }

    public void ApplyHint()
    {
        // The stored hint holds, per answer index, how many leading cells are opened, and counts
        // are clamped to existing answers and cells. E.g. {2, 0, 1} opens two cells of answer 0
        // and one of answer 2.
        int[] currHint = Singleton<PlayerPrefsManager>.Instance.GetHint();

        if (currHint == null || currHint.Length == 0)
            return;

        for (int i = 0; i < Mathf.Clamp(currHint.Length, 0, ansList.Count); i++)
        {
            for (int j = 0; j < Mathf.Clamp(currHint[i], 0, ansList[i].cellList.Count); j++)
            {
                ansList[i].cellList[j].UsedHint();
            }
        }
    }

    public bool UseHint()
    {
        List<AnswerCell> usingCells = new List<AnswerCell>();
        List<int> usingAnsIdx = new List<int>();

        // Scans column by column up to the length of answers[0], a longest answer after sorting.
        // It stops at the first column that has an unopened cell not already filled by a block.
        for (int j = 0; j < answers[0].Length; j++)
        {
            for (int i = 0; i < answers.Length; i++)
            {
                if (answers[i].Length - 1 < j)
                    continue;

                if (!ansList[i].cellList[j].isOpened && !ansList[i].cellList[j].isOnExampleBlock)
                {
                    usingCells.Add(ansList[i].cellList[j]);
                    usingAnsIdx.Add(i);
                }
            }

            if (usingCells.Count > 0)
                break;
        }

        if (usingCells.Count == 0)
            return false;

        int idx = 0;
        // The first candidate, the lowest answer index in that column, gets the hint.
        AnswerCell cell = usingCells[idx];
        cell.UsedHint();

        // The hint is saved only on the last stage, passing the answer count and the chosen answer
        // index.
        if (GameUtil.IsLastStage())
        {
            Singleton<PlayerPrefsManager>.Instance.SetHint(answers.Length, usingAnsIdx[idx], 1);
        }

        return true;
    }

    /// <summary>
    /// Runs a two-step notice. A first release with no traceable answer sets isCheckOnce and makes
    /// the reset button jump; if the next release still finds none, the gameRule2 toast is shown,
    /// otherwise canFindAnswer is set false. Separately, a wrong-word count reaching exactly
    /// wrongCntMax shows gameRule1 and restarts the count.
    /// </summary>
    private void CheckNotice()
    {
        // 2번 클릭
        if (isCheckOnce)
        {
            if (!CanFindAnswer())
            {
                isCheckOnce = false;
                canFindAnswer = true;
                Singleton<ToastManager>.Instance.PushMessage("gameRule2");
            }
            else
            {
                isCheckOnce = false;
                canFindAnswer = false;
            }
        }
        else     // 1번 클릭
        {
            isCheckOnce = !CanFindAnswer();

            if (isCheckOnce)
            {
                resetButtonAni.SetBool("isJumping", true);
            }
        }

        if (currWrongCnt == wrongCntMax)
        {
            currWrongCnt = 0;
            Singleton<ToastManager>.Instance.PushMessage("gameRule1");
        }
    }

    /// <summary>
    /// For each unfound answer, every free block holding its first letter starts a new search path;
    /// the first complete path found returns true.
    /// </summary>
    private bool CanFindAnswer()
    {
        for (int i = 0; i < answers.Length; i++)
        {
            if (ansDoneList.Contains(answers[i])) continue;

            for (int j = 0; j < exampleList.Count; j++)
            {
                if (exampleList[j].myText == answers[i][0].ToString() && !exampleList[j].isDone)
                {
                    canAnswerCheckList.Clear();
                    canAnswerCheckList.Add(exampleList[j]);

                    if (FindAnswer(exampleList[j], answers[i], 0))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool FindAnswer(ExampleBlock block, string answer, int ansIdx)
    {
        // ansIdx is the letter index matched by block, so reaching the last index is success, e.g.
        // for "CAT" a block at index 2 returns true.
        if (ansIdx + 1 == answer.Length)
        {
            return true;
        }

        if (block.isDone)
            return false;

        bool retValue = false;

        // Candidates are other free blocks within one step on each axis that are not already on
        // the path and that hold the next letter.
        for (int i = 0; i < exampleList.Count; i++)
        {
            if (block == exampleList[i]) continue;

            if (exampleList[i].isDone) continue;

            // 범위체크
            if (Mathf.Abs(block.myPos.x - exampleList[i].myPos.x) > 1) continue;

            if (Mathf.Abs(block.myPos.y - exampleList[i].myPos.y) > 1) continue;

            // 이미 검사한 블럭
            bool isAlreadCheck = false;
            for (int j = 0; j < canAnswerCheckList.Count; j++)
            {
                if (canAnswerCheckList[j] == exampleList[i])
                {
                    isAlreadCheck = true;
                    break;
                }
            }

            // 이미 사용된 텍스트인지 검사
            if (exampleList[i].isDone || isAlreadCheck)
                continue;

            // 다음 블럭 검사
            if (exampleList[i].myText != answer[ansIdx + 1].ToString())
                continue;

            canAnswerCheckList.Add(exampleList[i]);
            // A failed branch is popped from the path so other branches can use the block; a
            // successful one stays on it.
            if (FindAnswer(exampleList[i], answer, ansIdx + 1))
            {
                retValue = true;
            }
            else
            {
                canAnswerCheckList.RemoveAt(canAnswerCheckList.Count - 1);
            }
        }

        return retValue;
    }
}
