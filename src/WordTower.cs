/*
 * Builds one stage's level tower in the level-select scene. InitWordTower tints the gradient,
 * sizes the background, creates a button and a label for each level and starts the clouds. Each
 * level's state comes from comparing the saved last stage and level with GlobalValue.currStageIdx.
 * The scroll content moves to the current level only when this stage is the one in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordTower : MonoBehaviour {

	//need serialize field
	[SerializeField]
	private Cloud[] clouds;
	[SerializeField]
	private LevelButton levelButtonPrefab;
	[SerializeField]
	private Image gradinetBg;
	[SerializeField]
	private RectTransform levelScrollContent;
	[SerializeField]
	private RectTransform bgImgTrs;
	[SerializeField]
	private Text levelTextPrefab;
	[SerializeField]
	private Transform levelTextRoot;

	/// <summary>
	/// When assigned, btnRoot replaces the child named ButtonRoot as the parent of the level
	/// buttons.
	/// </summary>
	public Transform btnRoot;
	private Transform levelButtonRoot;

	public void InitWordTower() {
		if (gradinetBg != null) {
			gradinetBg.material.SetColor ("_Color", GameColor.GetCurrTheme ().towerGradient);
		}

		int normalizedWidth = GameUtil.GetNormalizedWidth ();
		Debug.Log ("HI: " + normalizedWidth);
		if (GameUtil.IsIphoneX ()) {
			bgImgTrs.GetComponent<Image> ().SetNativeSize();
			// On the screens IsIphoneX reports, the background uses the sprite's native size
			// shrunk by fixed factors.
			bgImgTrs.sizeDelta = new Vector2 (bgImgTrs.sizeDelta.x * 0.69f, bgImgTrs.sizeDelta.y * 0.66f);
		} else {
			// Elsewhere the aspect ratio is kept at the normalized width: a 1000x2000 background
			// at width 720 becomes 720x1440.
			float scaledHeight = normalizedWidth * bgImgTrs.sizeDelta.y / bgImgTrs.sizeDelta.x;
			bgImgTrs.sizeDelta = new Vector2 (normalizedWidth, scaledHeight);
		}

		InitLevelButtons ();
		InitClouds ();
	}


	private void InitLevelButtons() {
		levelButtonRoot = transform.FindChild ("ButtonRoot");
		if (btnRoot != null) {
			levelButtonRoot = btnRoot;
		}

		StageLevel lastP = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ();

		for (int i = 0; i < Singleton<StageMapManager>.Instance.GetCurrStageLevelCount (); i++) {
			LevelButton lvButton = Instantiate (levelButtonPrefab);
			lvButton.transform.SetParent (levelButtonRoot);
			// Scale is reset because SetParent without false keeps the world scale.
			lvButton.transform.localScale = Vector3.one;
			// Buttons stack upward 100 units apart starting at 55, so level 0 sits at 55 and level
			// 3 at 355.
			lvButton.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0f, 55 + i * 100);

			Text lvText = Instantiate (levelTextPrefab);
			lvText.transform.SetParent (levelTextRoot, false);
			lvText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0f, 55 + i * 100);
			// Labels are one-based and placed at the same heights as their buttons.
			lvText.text = GameUtil.GetFormatedTextValue ("levelButton", i + 1, lvText);

			// Every level of a stage before the saved one is cleared.
			if (lastP.stageIdx > GlobalValue.currStageIdx) {
				//cleard
				lvText.color = Color.white;
				lvButton.InitLevelButton (i, ButtonType.Cleard);
			} else if (lastP.stageIdx == GlobalValue.currStageIdx) {
				// In the saved stage, levels below the saved level are cleared, the saved level is
				// current and the rest are locked.
				if (i < lastP.levelIdx) {
					//lastP.levelIdx : now
					//cleard
					lvButton.InitLevelButton (i, ButtonType.Cleard);
				} else if (i == lastP.levelIdx) {
					lvText.color = Color.white;
					lvButton.InitLevelButton (i, ButtonType.Challanging);
				} else {
					lvText.color = GameColor.GetCurrTheme().lvButtonDisableText;
					lvButton.InitLevelButton (i, ButtonType.Locked);
				}
			} else {
				//can't reach
				lvText.color = GameColor.GetCurrTheme().lvButtonDisableText;
				lvButton.InitLevelButton (i, ButtonType.Locked);
			}
		}

		// The content moves down 100 per level, clamped to -9200 for stages from 10 and -3200
		// otherwise. Level 40 in stage 2 gives -4000, clamped to -3200.
		if (lastP.stageIdx == GlobalValue.currStageIdx) {
			//scroll is reversed
			if (GlobalValue.currStageIdx >= 10) {
				levelScrollContent.anchoredPosition = new Vector2 (0f, Mathf.Clamp(-(GlobalValue.currLevelIdx * 100), -9200, 0));
			} else {
				levelScrollContent.anchoredPosition = new Vector2 (0f, Mathf.Clamp(-(GlobalValue.currLevelIdx * 100), -3200, 0));
			}

		} else {
			levelScrollContent.anchoredPosition = Vector2.zero;
		}
	}

	private void InitClouds() {
		for (int i = 0; i < clouds.Length; i++) {
			// Random.Range with ints excludes the max, so each cloud gets 7 to 11, and its second
			// value grows with its index.
			clouds [i].InitCloud (Random.Range (7, 12), i * Random.Range (1f, 1.5f));
			clouds [i].StartCloud ();
		}
	}


}
