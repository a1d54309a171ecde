/*
 * Celebrates an unlocked stage. ShowPopup fills the stage image, ribbon, texts and particle colors
 * from the last saved stage, and ShowDone plays the clear animation. The popup can close only
 * after OnCanSkipEvent allows it, either on a press or automatically after autoHideDelay.
 */
using UnityEngine;
using UnityEngine.UI;
public class StageClearPopup : BasePopup {
    [SerializeField]  private Animator ani;
    [SerializeField]  private Image stageImg;
    [SerializeField]  private Image ribbonImg;

    [SerializeField]  private Text stageText;
    [SerializeField]  private Text unlockText;

    [SerializeField]   private Sprite[] stageSprite;
    [SerializeField]   private Sprite[] ribbonSprite;

    [SerializeField]   private Image[] particles;

    [SerializeField]   private float autoHideDelay;

    private bool canSkip = false;

    public override void ShowPopup() {

        canSkip = false;


        int lastStageIdx = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel().stageIdx;
        // The stage sprite index is clamped to the last sprite, while ribbons cycle every three
        // stages, so stage index 4 uses ribbon 1.
        stageImg.sprite = stageSprite[Mathf.Clamp(lastStageIdx, 0, stageSprite.Length-1)];
        ribbonImg.sprite = ribbonSprite[lastStageIdx % 3];
        stageText.text = GameUtil.GetFormatedTextValue("stageTitle",lastStageIdx + 1,stageText);
        unlockText.text = GameUtil.GetTextValue("unlock",unlockText);
        unlockText.color = GameColor.GetTheme(lastStageIdx).bg;

        for(int i = 0 ; i < particles.Length ; i ++) {
            // Particles use the theme one past GlobalValue.currStageIdx, not the theme for
            // lastStageIdx.
            particles[i].color = GameColor.GetTheme(GlobalValue.currStageIdx + 1).ribbon;
        }
        base.ShowPopup() ;
    }

    protected override void ShowDone() {
        base.ShowDone();
        ani.Play("StageClearPopup",0,0);
    }

    public void OnCanSkipEvent() {
        canSkip = true;
        Invoke("OnPressedSkip", autoHideDelay);
    }

    public void OnPressedSkip() {
        // Presses before OnCanSkipEvent are ignored.
        if (!canSkip) return;

        Singleton<PopupManager>.Instance.PopHidePopup();
    }

    public override void HidePopup() {
        // However the popup closes, a pending auto-hide must not close the next popup on top.
        CancelInvoke("OnPressedSkip");
        base.HidePopup();
    }



}
