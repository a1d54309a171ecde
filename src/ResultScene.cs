/*
 * Shows and settles the clear screen after a level ends. InitResultScene works out whether a
 * level, a stage or every stage was cleared. When GameUtil.IsLastStage() is true, it also saves
 * the new progress and arms a coin reward. The reward is paid by OnStartCoinAnimation with coin
 * movement or, if that has not run, without movement in ReleaseResultScene; willGetClearCoin
 * limits it to one payout. OnPressedNextButton advances the global indices and then either loads
 * stage selection or restarts InGameController in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResultScene : MonoBehaviour
{
    [SerializeField] private Sprite[] giftBoxSprites;
    [SerializeField] private Image[] circles;
    [SerializeField] private Image coinShadow;
    [SerializeField] private Image nextButton;
    [SerializeField] private Image giftBoxImg;
    [SerializeField] private ParticleSystem ps;
    [SerializeField] private Text nextLevelText;
    [SerializeField] private Text nextLevelValue;
    [SerializeField] private Text rewardText;
    [SerializeField] private Text clearCostText;
    [SerializeField] private Text nextButtonText;
    [SerializeField] private Text congratuelateText;
    [SerializeField] private string[] congratuelateWords;
    [SerializeField] private Animator ani;

    [SerializeField] private GarmeRen.CrossBanner crossBanner;

    private bool isLastStage;
    private ClearState clearState;

    /// <summary>
    /// True from InitResultScene until OnStartCoinAnimation or ReleaseResultScene pays the reward;
    /// it is set only when isLastStage is true.
    /// </summary>
    private bool willGetClearCoin;

    public void PreInitResultScene()
    {
        // Hands the banner to the banner manager singleton so it is ready before InitResultScene
        // positions it.
        GarmeRen.Singleton<GarmeRen.CrossPromotionManager_new>.Instance.SetNewBanner(crossBanner);
    }

    #region init & start
    public void InitResultScene()
    {
        // init banner
        crossBanner.SetPrePosition();

        this.gameObject.SetActive(true);
        // Lowered while the result shows and set back to 1 in ReleaseResultScene.
        Singleton<SoundManager>.Instance.SetSoundPower(0.2f);
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Result);

        SetColorByStageTheme();

        // set reward set
        isLastStage = GameUtil.IsLastStage();
        // Computed before SetLastStageLevel, so progress is saved from the indices that were just
        // played.
        clearState = GetClearState();
        if(isLastStage)
        {
            willGetClearCoin = true;
            SetLastStageLevel(clearState);
        }
        
        // Random.Range with ints excludes the upper bound, so any index can be picked; the array
        // must not be empty.
        congratuelateText.text = congratuelateWords[Random.Range(0, congratuelateWords.Length)];

        rewardText.text = GameUtil.GetTextValue("reward", rewardText);
        nextButtonText.text = GameUtil.GetTextValue("next", nextButtonText);
        SetTextsAndAni();
    }

    private void SetColorByStageTheme()
    {
        // color change
        coinShadow.color = GameColor.GetCurrTheme().coinShadow;
        nextButton.color = GameColor.GetCurrTheme().buttons[1];
        // Assumes circles and the theme's result colors both hold at least three entries.
        for(int i = 0; i < 3; i++)
        {
            circles[i].color = GameColor.GetCurrTheme().result[i];
        }
        var main = ps.main;
        main.startColor = new ParticleSystem.MinMaxGradient(GameColor.GetCurrTheme().resultParticle[0], GameColor.GetCurrTheme().resultParticle[1]);
    }

    private void SetTextsAndAni()
    {
        // animation & next level text
        if(clearState == ClearState.LevelClear)
        {
            nextLevelText.text = GameUtil.GetTextValue("nextLevel", nextLevelText);
            // Indices are zero-based, so + 2 names the next one: level index 3 is level 4, and the
            // screen shows 5.
            nextLevelValue.text = (GlobalValue.currLevelIdx + 2).ToString();
            ani.Play("LevelClear", 0, 0f);
        }
        else if(clearState == ClearState.StageClear)
        {
            nextLevelText.text = "NEXT STAGE";
            nextLevelValue.text = (GlobalValue.currStageIdx + 2).ToString();
            ani.Play("StageClear", 0, 0f);
        }
        else
        {
            nextLevelText.text = "NEXT STAGE";
            // StageAllClear has no next stage, so a fixed label is shown.
            nextLevelValue.text = "Unknown";
            ani.Play("StageClear", 0, 0f);
        }

        // clear coin
        if(isLastStage)
        {
            if(clearState == ClearState.LevelClear)
            {
                clearCostText.text = GlobalValue.levelClearCost.ToString();
            }
            else if(clearState == ClearState.StageClear)
            {
                clearCostText.text = GlobalValue.stageClearCost.ToString();
            }
            else if(clearState == ClearState.StageAllClear)
            {
                // A full clear pays the same as a stage clear.
                clearCostText.text = GlobalValue.stageClearCost.ToString();
            }
        }
        else
        {
            // When IsLastStage() is false no coin is armed, so the reward text shows 0.
            clearCostText.text = "0";
        }
        

        // Cycles through three gift box sprites by stage: stage index 4 picks sprite 1.
        giftBoxImg.sprite = giftBoxSprites[GlobalValue.currStageIdx % 3];
    }
    #endregion
    
    public void ReleaseResultScene()
    {
        this.gameObject.SetActive(false);
        Singleton<SoundManager>.Instance.SetSoundPower(1f);

        // Pays the reward without coin movement if the animation did not pay it, for example when
        // leaving through OnBack or Next before OnStartCoinAnimation runs.
        if(willGetClearCoin) // add corresponding coin(no related coin move)
        {
            switch(clearState)
            {
                case ClearState.LevelClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApplyNoCoinMove(GlobalValue.levelClearCost);
                    break;
                case ClearState.StageClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApplyNoCoinMove(GlobalValue.stageClearCost);
                    break;
                case ClearState.StageAllClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApplyNoCoinMove(GlobalValue.stageClearCost);
                    break;
            }
        }
    }

    public void OnStartCoinAnimation()
    {
        if(isLastStage)
        {
            switch(clearState)
            {
                case ClearState.LevelClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApply(
                        GlobalValue.levelClearCost,
                        new Vector2(-0.38f, 0.89f),
                        false);
                    break;
                case ClearState.StageClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApply(
                        GlobalValue.stageClearCost,
                        new Vector2(-0.38f, 0.89f),
                        false);
                    break;
                case ClearState.StageAllClear:
                    Singleton<CoinArea>.Instance.AddCoinAndApply(
                        GlobalValue.stageClearCost,
                        new Vector2(-0.38f, 0.89f),
                        false);
                    break;
            }
            // Cleared so ReleaseResultScene does not pay the same reward a second time.
            willGetClearCoin = false;
        }
    }

    public void OnStartStageClearEvent()
    {
        // The unlock popup shows for a stage clear only while the saved all-clear flag is unset.
        if(!Singleton<PlayerPrefsManager>.Instance.GetAllClear() && clearState == ClearState.StageClear)
        {
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.StageClearPopup);
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Unlock);
        }
    }

    #region result event
    public void OnPressedNextButton()
    {
        if(GameUtil.IsShowIntersitial(Singleton<CountryManager>.Instance.currCountryType))
        {
            Singleton<ADManager>.Instance.ShowIntersitial();
        }
        
        // Uses the progress saved in InitResultScene, which already points at the next stage and
        // level.
        if(isLastStage && GameUtil.IsShowNativeReview(Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel()))
        {
            Singleton<NativeReviewManager>.Instance.ShowNativeReview();
        }

        SetNextLevel();

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);

        // After a stage or full clear the scene switches to stage selection; otherwise the result
        // closes, paying any pending coin, and the next level starts in this scene.
        if(clearState == ClearState.StageClear || clearState == ClearState.StageAllClear)
        {
            SceneManager.LoadScene(SceneType.SelectStage.ToString());
        }
        else
        {
            ReleaseResultScene();
            Singleton<InGameController>.Instance.StartGame();
        }
    }

    public void OnPressedInstallButton()
    {
        // Opens the store page for the running platform; on any other platform nothing happens.
        if(Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.RenveTo.GuessWhat");
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/us/app/guess-what-fun-pic-quiz/id1206183986?l=ko&ls=1&mt=8");
        }
    }
    #endregion

    #region clear state
    private ClearState GetClearState()
    {
        // Example: with 10 levels in the current stage, index 9 ends the stage. That is StageClear
        // if stage index + 1 has any levels and StageAllClear otherwise, while indices 0 to 8 give
        // LevelClear.
        if(GlobalValue.currLevelIdx + 1 == Singleton<StageMapManager>.Instance.GetCurrStageLevelCount())
        {
            if(Singleton<StageMapManager>.Instance.GetStageLevelCount(GlobalValue.currStageIdx + 1) > 0)
            {
                return ClearState.StageClear;
            }
            else
            {
                return ClearState.StageAllClear;
            }
        }
        return ClearState.LevelClear;
    }

    private void SetLastStageLevel(ClearState cs)
    {
        switch(cs)
        {
            case ClearState.LevelClear:
                // Saves where play resumes: the next level, or level 0 of the next stage. A full
                // clear also saves the all-clear flag, even though that next stage has no levels.
                Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(GlobalValue.currStageIdx, GlobalValue.currLevelIdx + 1);
                break;
            case ClearState.StageClear:
                Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(GlobalValue.currStageIdx + 1, 0);
                break;
            case ClearState.StageAllClear:
                Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(GlobalValue.currStageIdx + 1, 0);
                Singleton<PlayerPrefsManager>.Instance.SetAllClear(true);
                break;
            default:
                break;
        }
    }

    private void SetNextLevel()
    {
        // When IsLastStage() was true, the saved progress is reloaded into the indices. Otherwise
        // the indices step forward, and StageAllClear leaves them unchanged.
        if(isLastStage)
        {
            StageLevel sl = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel();
            GlobalValue.currLevelIdx = sl.levelIdx;
            GlobalValue.currStageIdx = sl.stageIdx;
        }
        else
        {
            switch(clearState)
            {
                case ClearState.LevelClear:
                    GlobalValue.currLevelIdx ++;
                break;
                case ClearState.StageClear:
                    GlobalValue.currLevelIdx = 0;
                    GlobalValue.currStageIdx ++;
                break;
                default:
                break;
            }
        }
    }
    #endregion

    public void OnStartShowBanner()
    {
        // ShowBanner runs as a coroutine on this object, so it stops if the object is deactivated.
        StartCoroutine(crossBanner.ShowBanner());
    }
}
