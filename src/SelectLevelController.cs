/*
 * Sets up the level-select scene on Start. It prepares ads, language, the camera color for the
 * current stage theme, the back-key stack, the stage's word tower, popups and the coin area. Then
 * it decides from a stored visit count and time whether to show the coin ad popup. OnBack returns
 * to the stage-select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SelectLevelController : MonoBehaviour, IBackable {

	//need serialize field
	[SerializeField]
	private RectTransform wordTowerParnet;
	[SerializeField]
	private float fallDelay;
	[SerializeField]
	private float fallTime;
	[SerializeField]
	private ScrollRect scrollRect;

	private Transform levelButtonRoot;
	private RectTransform currStageBgObj;

	void Start () {
        Singleton<ADManager>.Instance.ResetAdTimeButtonList();
        Singleton<ADManager>.Instance.ShowBanner (true);
		Singleton<CountryManager>.Instance.SetLanguage ();

		Camera.main.backgroundColor = GameColor.GetTheme(GlobalValue.currStageIdx).bg;

		//init backkey
		Singleton<BackKeyManager>.Instance.InitBackKeyMgr();
		// The back-key manager is reset first and this controller is pushed after it, so its
		// OnBack answers the back key in this scene.
		Singleton<BackKeyManager>.Instance.PushStack (this);

		InitStageLevelScene ();

		Singleton<PopupManager>.Instance.InitPopups (SceneType.SelectLevel, transform);
		Singleton<CoinArea>.Instance.InitCoinArea (GlobalValue.currStageIdx);

		if (GameUtil.IsIphoneX ()) {
			// Moving matchWidthOrHeight toward 1 makes the scaler follow height more than width on
			// the screens IsIphoneX reports.
			GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.66f;
		}

		int visitedSelectLvCnt = Singleton<PlayerPrefsManager>.Instance.GetVisitedSelectLevel ();

		// Counts below 2 return here, so they also skip the UnloadUnusedAssets call at the end.
		if (visitedSelectLvCnt < 2) {
			return;
		} else if(visitedSelectLvCnt == 2) {
			Singleton <PopupManager>.Instance.ShowPopup(PopupType.CoinAdPopup);
			Singleton<PlayerPrefsManager>.Instance.SetCoinAdDateTime (System.DateTime.Now);
			Singleton<PlayerPrefsManager>.Instance.AddVisitedSelectLevel (1);
		} else if(visitedSelectLvCnt > 2) {
			System.DateTime lastCoinAdDateTime = Singleton<PlayerPrefsManager>.Instance.GetCoinAdDateTime ();
			System.DateTime now = System.DateTime.Now;

			// The popup shows again only after more than coinAdPopupDelaySec seconds. With a delay
			// of 600, 601 seconds after the last stored time shows it and 599 does not.
			if ((now - lastCoinAdDateTime).TotalSeconds > GlobalValue.coinAdPopupDelaySec) {
				Singleton <PopupManager>.Instance.ShowPopup(PopupType.CoinAdPopup);
				Singleton<PlayerPrefsManager>.Instance.SetCoinAdDateTime (now);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	private void InitStageLevelScene() {
		// The prefab path is one-based: stage index 0 loads Stages/Stage1_new.
		WordTower wt = Instantiate<WordTower> (Resources.Load<WordTower>("Stages/Stage" + (GlobalValue.currStageIdx + 1) + "_new"));
		RectTransform wtRT = wt.GetComponent<RectTransform> ();
		// Passing false keeps the prefab's local layout under the canvas instead of its world
		// position.
		wtRT.SetParent (GameObject.Find ("Canvas").transform, false);
		wtRT.anchoredPosition = Vector2.zero;

		wt.InitWordTower ();
	}

	public void OnBack() {
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
		SceneManager.LoadScene (SceneType.SelectStage.ToString());
	}
}
