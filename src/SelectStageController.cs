/*
 * Runs the stage-select scene. Start copies the saved last stage and level into GlobalValue, then
 * sets up the coin area, popups, back key, stage scroll view and sound toggle, and shows the
 * popups meant for a first launch. OnPressedStart checks CanPressStartButton, records the selected
 * stage, counts the visit and loads level select. The class derives from Singleton so
 * StageScrollView can call it, and OnBack quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GarmeRen;

public class SelectStageController : Singleton<SelectStageController>, IBackable {

    //need serialize field
    [SerializeField]
    private StageScrollView stageSV;
	[SerializeField]
	private Toggle toggle;
	[SerializeField]
	private CrossIntersitial crossInter;

	void Start() {
		Singleton<CountryManager>.Instance.SetLanguage ();
		Singleton<SoundManager>.Instance.PlayBGM ();
        Singleton<ADManager>.Instance.ResetAdTimeButtonList();
        Singleton<ADManager>.Instance.ShowBanner (false);

		StageLevel saveP = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ();

		// The saved progress overwrites any stage chosen earlier, so the carousel always opens on
		// the last stage reached.
		GlobalValue.currStageIdx =  saveP.stageIdx;
		GlobalValue.currLevelIdx = saveP.levelIdx;


		Singleton<CoinArea>.Instance.InitCoinArea(GlobalValue.currStageIdx);
		Singleton<PopupManager>.Instance.InitPopups (SceneType.SelectStage, transform);

		//init backkey
		Singleton<BackKeyManager>.Instance.InitBackKeyMgr();
		Singleton<BackKeyManager>.Instance.PushStack (this);

		//if iphone X
		if (GameUtil.IsIphoneX ()) {
			GetComponent<CanvasScaler> ().matchWidthOrHeight = 0f;

		}

		// This must follow the GlobalValue assignments above, because the scroll view opens at
		// currStageIdx.
		stageSV.InitStageScrollView ();
		toggle.isOn = Singleton<PlayerPrefsManager>.Instance.GetSoundSetting ();

		// Both flags are cleared when first used, so later Starts skip these blocks unless
		// something sets the flags again.
		if (GlobalValue.isFirstStartApp) {
			GlobalValue.isFirstStartApp = false;
			if (GameUtil.IsSelectLanguegePackCountry (Singleton<CountryManager>.Instance.GetCountryBySystemLanguage ())) {
				Singleton <PopupManager>.Instance.ShowPopup(PopupType.SettingTuto);
			}
		}

		if (GlobalValue.isFirstAccess) {
			GlobalValue.isFirstAccess = false;

			GarmeRen.Singleton<CrossPromotionManager_new>.Instance.SetNewIntersitial (crossInter);
			crossInter.ShowIntersitial ();
		}

		Resources.UnloadUnusedAssets();
	}

	public void OnPressedStart() {
		if (!CanPressStartButton ())
			return;
		
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
		GlobalValue.currStageIdx = stageSV.GetStageIdx ();

		// The visit count feeds the coin ad popup decision in the level-select scene.
		Singleton<PlayerPrefsManager>.Instance.AddVisitedSelectLevel (1);
		SceneManager.LoadScene (SceneType.SelectLevel.ToString ());
	}

	public bool CanPressStartButton() {
		// The carousel has one more slot than stageList, the coming-soon circle, so selecting that
		// slot fails here.
		if (Singleton<StageMapManager>.Instance.stageList.Count <= stageSV.GetStageIdx ()) {
			Debug.Log ("Can't stage load!");
			return false;
		}

		// Stages past the saved last stage are locked. With a last stage of 2, index 3 is
		// rejected.
		if (Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel().stageIdx < stageSV.GetStageIdx()) {
			Debug.Log("LastStage is lower than currStageIdx");
			return false;
		}

		return true;
	}

	public void OnPressedHelp() {
		Singleton<PopupManager>.Instance.ShowPopup (PopupType.TutorialPopup);
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
	}

	public void OnPressedCredit() {
		Singleton<PopupManager>.Instance.ShowPopup (PopupType.CreditPopup);
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
	}

	public void OnPressedCollect() {
		Singleton<PopupManager>.Instance.ShowPopup (PopupType.CollectPopup);
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
	}

	public void OnPressedSoundOnOff(bool isOn) {
		// The toggle value is stored before ApplySetting is called.
		Singleton<PlayerPrefsManager>.Instance.SetSoundSetting (isOn);
		Singleton<SoundManager>.Instance.ApplySetting ();
	}

	public void OnBack() {
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
		Application.Quit ();
	}
}
