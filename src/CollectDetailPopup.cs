/*
 * Shows one collection category's words in a two-column grid. Words found in the saved data appear
 * as pooled plain text, and words not yet found appear as pooled blank answer cells.
 * ShowCollectDetailPouup lays everything out and opens the popup, optionally in reward mode, where
 * ShowDone later grants coins. HidePopup returns the pooled objects and clears the waiting flag on
 * the SolvingArea that was passed in. PreInit must run first because it creates the pools and the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CollectDetailPopup : BasePopup {

    [SerializeField]  private Image mainIcon;
    [SerializeField]  private Transform wordParent;
    [SerializeField]  private Text categoryText;
    [SerializeField]  private Text countText;

    [SerializeField]  private Text wordPrefab;

    /// <summary>
    /// Horizontal column offset: even indexes sit at +leftPosX and odd indexes at -leftPosX.
    /// </summary>
    [SerializeField]  private int leftPosX;
    /// <summary>
    /// GetMarginY overwrites this on every show, so the inspector value is not used for layout.
    /// </summary>
    [SerializeField]  private int marginY;

    [SerializeField]  private Sprite[] icons;

    [SerializeField]  private RectTransform bgTrs;
    [SerializeField]  private GameObject collectRewardObj;
    [SerializeField]  private Text collectRewardText;
    [SerializeField]  private Text collectingCost;

    [SerializeField]  private AnswerCellRoot ansCellRootPrefab;
    [SerializeField]  private Transform closeTrs;

    [SerializeField]  private GameObject particle;

    private List<Text> wordList;
    private List<AnswerCellRoot> ansCellList;

    private ObjectPool<Text> wordPool;
    private ObjectPool<AnswerCellRoot> ansCellPool;
    private SolvingArea solving;

    private bool isReward;
    private Vector3 closePos;


    public override void PreInit() {
        base.PreInit();

        wordPool = new ObjectPool<Text>(wordPrefab, "CollectWord",wordParent, 6, 2);
        ansCellPool = new ObjectPool<AnswerCellRoot>(ansCellRootPrefab, "CollectAnsCell",wordParent,4,2);

        wordList = new List<Text>();
        ansCellList = new List<AnswerCellRoot>();
        // Keeps the close button's layout position so that a non-reward show can restore it after
        // a reward show has moved it.
        closePos = closeTrs.localPosition;
    }
    public override void SetTexts() {
        base.SetTexts();
    }

    public void ShowCollectDetailPouup(int categoryIdx, Sprite mainImg , int totalCnt, string countMarkText, string[] allWords ,bool isRewared = false, SolvingArea solving = null) {
        // This is the saved category, so its element list holds only the words collected so far.
        var category = Singleton<PlayerPrefsManager>.Instance.GetCollecting()[categoryIdx];
        particle.SetActive(isRewared);
       
        categoryText.font = Singleton<CountryManager>.Instance.GetCurrFont(category.name);
        categoryText.text = category.name;
        countText.text = countMarkText;

        this.solving = solving;


        if (mainImg != null) {
            mainIcon.sprite = mainImg;
        } else {
            mainIcon.sprite = icons[categoryIdx];
        }


        // Rows needed at two words per row, rounded up: 5 words give 3 rows.
        int totalLineCnt =totalCnt/2;
        if (totalCnt % 2 == 1) totalLineCnt++;

        int currPosY = GetStartPosY(totalLineCnt);
        marginY = GetMarginY(totalLineCnt);


        for (int i = 0; i < allWords.Length; i++) {
            Vector2 localPos = Vector2.zero;
            float scale = 0.6f;
            // Answer cells shrink for long words: 8 letters give 0.6 - (2*0.05 + 0.1) = 0.4.
            // Collected words ignore this scale.
            if (allWords[i].Length >= 6) {
                scale -= (allWords[i].Length - 6)*0.05f + 0.1f;

            }

            if (allWords.Length == 1) {
                localPos = Vector2.zero;
            } else {
                localPos = new Vector2((i%2==0)? leftPosX : -leftPosX, currPosY);
            }

            

            bool isBeCollected = false;
            for (int j = 0; j < category.elementList.Count; j++) {
                if (category.elementList[j] == allWords[i]) {
                    Text t = wordPool.Pop();
                    t.transform.localScale = Vector3.one;
                    t.transform.localPosition = localPos;

                    t.font = Singleton<CountryManager>.Instance.GetCurrFont(allWords[i]);
                    t.text = allWords[i];
                    wordList.Add(t);
                    isBeCollected = true;
                    break;
                }
            }
            if (!isBeCollected) {
                AnswerCellRoot a = ansCellPool.Pop();
                a.InitAnswerCell(allWords[i].Length, allWords[i], localPos, scale,true);
                a.ChangeColorBg(GameColor.hexToColor("ffc655"));
                ansCellList.Add(a);
            }

            // Each row holds one even and one odd index, so Y steps down after the odd one. With 3
            // rows, the rows sit at 70, 0 and -70.
            if (i % 2 == 1) {
                currPosY -= marginY;
            }

        }


        // Reward mode enlarges the background, shows the reward line with the collecting cost,
        // moves the close button down and raises the coin area above the popup.
        if (isRewared) {
            bgTrs.sizeDelta = new Vector2(610, 670);
            isReward = true;
            
            collectRewardText.text = GameUtil.GetTextValue("collectingReward", collectRewardText);
            collectingCost.text = GlobalValue.collectingCost.ToString();
            collectRewardObj.SetActive(true);
            closeTrs.localPosition = new Vector2(0, -400);
            Singleton<CoinArea>.Instance.SetAsLastSibling(true);
        } else {
            isReward = false;
            bgTrs.sizeDelta = new Vector2(610, 540);
            collectRewardObj.SetActive(false);
            closeTrs.localPosition = closePos;
        }

        ShowPopup();
    }


    protected override void ShowDone() {
        base.ShowDone();


        if (isReward) {
           // The coins are granted 0.8 seconds after the show animation finishes.
           this.Invoke("CoinEffect", 0.8f);
        }
    }

    private void CoinEffect() {
        Singleton<CoinArea>.Instance.AddCoinAndApply(GlobalValue.collectingCost,
            new Vector2(-0.19f,-2.65f),
            false);
    }


    public override void HidePopup() {
        base.HidePopup();

        // Every pooled object is returned before the lists are cleared, so the next show starts
        // with empty lists.
        for (int i = 0; i < wordList.Count; i++) {
            wordPool.Push(wordList[i]);
        }

        for (int i = 0; i < ansCellList.Count; i++) {
            ansCellList[i].ReleaseAnswerCell();
            ansCellPool.Push(ansCellList[i]);
        }

        ansCellList.Clear();
        wordList.Clear();

        // This is set only when a SolvingArea was passed in; the default argument leaves it null.
        if (solving != null) {
            solving.isWaitingResult = false;
        }


        Singleton<CoinArea>.Instance.ResetSibling();
    }

    /// <summary>
    /// Y of the top row for a given row count. Counts of 1 to 3 use fixed values; 4 or more start
    /// at 75 and add 25 per row beyond 4, so 6 rows give 125.
    /// </summary>
    private int GetStartPosY(int lineCnt) {
        int value = 75;
        if (lineCnt == 1) return 0;
        if (lineCnt == 2) return 50;
        if (lineCnt == 3) return 70;
        for (int i = 4 ; i < lineCnt ; i ++) {
            value += 25;
        }

        return value;
    }

    /// <summary>
    /// Row spacing narrows as the row count grows: 100 for 2 rows, 70 for 3, 50 for 4 or more, and
    /// 0 for a single row.
    /// </summary>
    private int GetMarginY(int lineCnt) {
        if (lineCnt == 1) return 0;
        if (lineCnt == 2) return 100;
        if (lineCnt == 3) return 70;
        return 50;
    }





}
