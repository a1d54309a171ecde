/*
 * Runs the in-game scene. Awake prepares the shared managers, registers this controller as the
 * back-key handler, and calls StartGame, which builds the SolvingArea from the stage map and
 * answer for the global stage and level indices. isPlaying gates every button handler here as well
 * as tile input. ClearGame turns isPlaying off, and a coroutine then waits, shows the collecting
 * popup, waits while the solving area awaits a result, releases the board and opens ResultScene,
 * which may call StartGame again for the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameController : Singleton<InGameController>, IBackable
{
    [SerializeField] private SolvingArea solvingArea;
    [SerializeField] private GameObject inGameScene;
    [SerializeField] private ResultScene resultScene;
    [SerializeField] private Image[] coloringButtons;
    [SerializeField] private Text adCostText;
    [SerializeField] private Text stageText;
    [SerializeField] private Text freeBtnText;
    [SerializeField] private Text hintBtnText;

    [SerializeField] private float endDelay;
    [SerializeField] private float effDelay;

    public bool isPlaying { get; private set; }

    #region init
    private void Awake()
    {
        // ad init
        Singleton<ADManager>.Instance.ResetAdTimeButtonList();

        // lauguage set
        Singleton<CountryManager>.Instance.SetLanguage();

        // set background
        Camera.main.backgroundColor = GameColor.GetTheme(GlobalValue.currStageIdx).bg;

        // init coin area
        Singleton<CoinArea>.Instance.InitCoinArea(GlobalValue.currStageIdx);

        // init popups
        Singleton<PopupManager>.Instance.InitPopups(SceneType.InGame, this.transform);

        // init message manger
        Singleton<ToastManager>.Instance.InitToastMgr();

        // init backkey manager
        Singleton<BackKeyManager>.Instance.InitBackKeyMgr();
        // Pushed so the back key reaches OnBack while this controller is on top of the stack.
        Singleton<BackKeyManager>.Instance.PushStack(this);

        // set iphone x
        if (GameUtil.IsIphoneX())
        {
            // On that device the canvas scales by width only.
            this.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }

        // The result scene's banner is registered at load, well before that scene is shown.
        resultScene.PreInitResultScene();

        // set cost text, hint text
        adCostText.text = "+" + GlobalValue.adCost;
        freeBtnText.text = GameUtil.GetTextValue("free", freeBtnText);
        hintBtnText.text = GameUtil.GetTextValue("hint", hintBtnText);

        // set button
        ChangeButtonsByTheme();

        // init game
        StartGame();
    }

    private void ChangeButtonsByTheme()
    {
        for(int i = 0; i < coloringButtons.Length; i++)
        {
            coloringButtons[i].color = GameColor.GetCurrTheme().buttons[0];
        }
    }

    public void StartGame()
    {
        inGameScene.SetActive(true);
        // Reads GlobalValue.currStageIdx and currLevelIdx, which ResultScene.SetNextLevel advances
        // before it calls this method again.
        solvingArea.InitSolvingArea(
            Singleton<StageMapManager>.Instance.GetStageMap(GlobalValue.currStageIdx, GlobalValue.currLevelIdx),
            Singleton<StageMapManager>.Instance.GetAnswer(GlobalValue.currStageIdx, GlobalValue.currLevelIdx));

        // tutorial
        SetTutorial();

        // level text set
        stageText.text = GameUtil.GetFormatedTextValue("levelButton", GlobalValue.currLevelIdx + 1, stageText).ToUpper();

        // Input opens only after the board, tutorial and level text are set. The label shows index
        // + 1, so index 4 reads as level 5.
        isPlaying = true;

        // korean tutorial
        if(Singleton<CountryManager>.Instance.currCountryType == CountryType.Korean &&
        Singleton<CountryManager>.Instance.GetCountryBySystemLanguage() == CountryType.Korean &&
        GlobalValue.korNoticeSL == new StageLevel(GlobalValue.currStageIdx, GlobalValue.currLevelIdx) &&
        Singleton<PlayerPrefsManager>.Instance.GetCanKoreanSpecialTuto())
        {
            // Shows only when both the chosen language and the system language are Korean, the
            // current stage and level equal GlobalValue.korNoticeSL, and the saved flag still
            // allows it.
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.KoreanTuto);
        }
    }

    private void SetTutorial()
    {
        TutorialStep ts = GameUtil.IsTutorialLevel(new StageLevel(GlobalValue.currStageIdx, GlobalValue.currLevelIdx));
        TutorialStep currTs = Singleton<PlayerPrefsManager>.Instance.GetTutorialStep();
        // A tutorial popup shows only when this level's step equals the saved step, which then
        // moves to the next underlying enum value. Example: a saved FirstStart on its level shows
        // popup 0 and saves the following step. AllClear is never advanced.
        if(ts == currTs)
        {
            switch(currTs)
            {
                case TutorialStep.FirstStart:
                    Singleton<PopupManager>.Instance.ShowTutorialPopup(0);
                    break;
                case TutorialStep.TwoWordGen:
                    Singleton<PopupManager>.Instance.ShowTutorialPopup(1);
                    break;
                case TutorialStep.NoMatch:
                    Singleton<PopupManager>.Instance.ShowTutorialPopup(2);
                    break;
                case TutorialStep.AllClear:
                    break;
            }

            if(currTs != TutorialStep.AllClear)
                Singleton<PlayerPrefsManager>.Instance.SetTutorialStep(++currTs);
        }
    }
    #endregion
    
    public void ReleaseGame()
    {
        solvingArea.ReleaseSolvingArea();
        inGameScene.SetActive(false);
    }

    public void ClearGame(bool isCollectEffect = false)
    {
        // Closed at once so no button or tile input is taken during the clear delay and result.
        isPlaying = false;
        StartCoroutine(ClearInGameScene(isCollectEffect));
    }

    #region event callback
    public void OnBack()
    {
        Singleton<ToastManager>.Instance.ResetMessageQueue();
        // LoadScene completes on a later frame, so ReleaseResultScene still runs here and pays any
        // clear coin not yet given.
        SceneManager.LoadScene(SceneType.SelectLevel.ToString());
        resultScene.ReleaseResultScene();
    }

    private IEnumerator ClearInGameScene(bool isCollectEffect = false)
    {
        // clear is last
        if(GameUtil.IsLastStage())
        {
            Singleton<PlayerPrefsManager>.Instance.ClearHint();
        }

        // init message manger
        Singleton<ToastManager>.Instance.ResetMessageQueue();

        // Example: with endDelay 1 and effDelay 0.5, the wait is 1.5 s after the collect effect
        // and 1 s otherwise.
        float delay = isCollectEffect ? endDelay + effDelay : endDelay;
        yield return new WaitForSeconds(delay);

        solvingArea.ShowCollectingDonePoup();
        // Polled once per frame, so the board is released and the result opened only after this
        // wait ends.
        while(solvingArea.isWaitingResult)
        {
            yield return null;
        }

        // release
        ReleaseGame();

        resultScene.InitResultScene();
    }

    public void OnResetButton()
    {
        if(!isPlaying)
            return;

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
        
        // init message manger
        Singleton<ToastManager>.Instance.ResetMessageQueue();
        
        solvingArea.ResetTextBlocks();
    }

    public void OnPressedHintButton()
    {
        if(!isPlaying)
            return;

        // Only checks that the coins cover the hint cost; nothing is spent here.
        if(Singleton<CoinArea>.Instance.currCoin >= GlobalValue.hintCost)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.HintPopup);
        }
        else
        {
            Singleton<PopupManager>.Instance.ShowLackCoinPopup();
        }
    }

    public void OnPressedCollectButton()
    {
        if(!isPlaying)
            return;

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.CollectPopup);
    }

    public void OnPressedShowAdButton()
    {
        if(!isPlaying)
            return;

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.ShowAdPopup);
    }
    #endregion

    #region hint
    public bool UseHint()
    {
        return solvingArea.UseHint();
    }
    #endregion
}
