/*
 * Runs the horizontal stage carousel. It builds one circle per stage plus a final coming-soon
 * circle and tracks a normalized scroll value. On release or on an arrow press it picks a target
 * index, and Update lerps the content position, circle scales, start button and camera color
 * toward that target. currIdx is the circle being left and nextIdx the selected one; StopLerping
 * snaps to the final values and sets currIdx to nextIdx. A move under 20 pixels is taken as a tap
 * on start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class StageScrollView : MonoBehaviour {


	//need serialize field
	[SerializeField]
	private float snapTime;
	[SerializeField]
	private float stageImgSpace;
	[SerializeField]
	private float circleDefaultScaler;
	[SerializeField]
	private GameObject circleImgPrefab;
	[SerializeField]
	private RectTransform content;
	[SerializeField]
	private ScrollRect scrollRect;
	[SerializeField]
	private Sprite[] stageImages;
	[SerializeField]
	private StageInfoView stageInfoView;
	//will use onLerp
	[SerializeField]
	private Image startButton;
	[SerializeField]
	private Text startText;
	[SerializeField]
	private Image[] nextPrevButtons;
	[SerializeField]
	private Animator startBtnAni;

	private List<Transform> circleList;

	/// <summary>
	/// This is the normalized horizontal position, 0 at the first circle and 1 at the last, on the
	/// same scale as wayPoints.
	/// </summary>
	private float currVal;
	/// <summary>
	/// wayPoints[i] is i/(count-1): with 11 circles, index 5 sits at 0.5.
	/// </summary>
	private float[] wayPoints;
	/// <summary>
	/// This is the full scroll width; the content's x is minus this width times a normalized value.
	/// </summary>
	private float anchoredMaxPosX;

	private bool isLerping = false;
	private float lerpCurrTime;
	/// <summary>
	/// The released fields hold the values captured in StartLerping, which each frame interpolates
	/// away from.
	/// </summary>
	private float releasedPosX;
	private float endPosX;
	private Color releasedColor;
	private Color releasedStartButton;
	private Color releasedStartTextColor;
	private Camera cam;

	private int currIdx = 0;
	private int nextIdx = 0;
	private Vector2 releasedNextVec;
	private Vector2 releasedCurrVec;
	private Vector2 pressPos;

	private int lastStageIdx;

	public void InitStageScrollView() {
		//apply language
		startText.text = GameUtil.GetTextValue ("play", startText);

		// One slot is added for the coming-soon circle after the real stages.
		int stageLength = Singleton<StageMapManager>.Instance.stageList.Count + 1;

		circleList = new List<Transform> ();
		wayPoints = new float[stageLength];

		//get iphone screen width
		if (GameUtil.IsIphoneX ()) {
			//is iphoneX
			stageImgSpace = 360;
		} else {
			// Half the normalized width per circle places neighboring circles half a screen apart.
			stageImgSpace = GameUtil.GetNormalizedWidth() / 2;
		}

		// With a spacing of 360 and 11 slots, the content is 3600 wide.
		anchoredMaxPosX = stageImgSpace * (stageLength - 1);
		content.sizeDelta = new Vector2 (anchoredMaxPosX, 0f);
		cam = Camera.main;
		lastStageIdx = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ().stageIdx;

		for (int i = 0; i < stageLength; i++) {
			Transform stageImgTransform = Instantiate(circleImgPrefab).transform;
			stageImgTransform.SetParent (content);
			stageImgTransform.localScale = new Vector2 (circleDefaultScaler, circleDefaultScaler);
			// Circle i sits at (i+1) spacings, so the first circle is one spacing in from the
			// left.
			stageImgTransform.localPosition = new Vector2 (stageImgSpace + stageImgSpace * i, -200);

			// The last slot gets no stage sprite and no lock, and shows the coming-soon text.
			if (i == stageLength - 1) {
				stageImgTransform.GetComponent<Image>().color = GameColor.GetTheme (i).buttons [0];
				stageImgTransform.FindChild ("Lock").gameObject.SetActive (false);
				Transform commingSoonText = stageImgTransform.FindChild ("CommingSoon");
				commingSoonText.gameObject.SetActive (true);
				commingSoonText.GetComponent<Text> ().color = GameColor.GetTheme (i).startBtnDisable [1];
			} else {
				// A circle is locked when its index is past the saved last stage.
				stageImgTransform.FindChild ("Lock").gameObject.SetActive (i > Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ().stageIdx ? true : false);
				stageImgTransform.GetComponent<Image> ().sprite = stageImages [i];
			}

			wayPoints [i] = (float)i / (stageLength - 1);
			circleList.Add (stageImgTransform);
		}

		UpdateViewStart (GlobalValue.currStageIdx);
	}

	/// <summary>
	/// Places the view on idx without animation, setting both indices to it and applying all the
	/// colors at once.
	/// </summary>
	public void UpdateViewStart(int idx) {
		currIdx = idx;
		nextIdx = idx;
		currVal = wayPoints [idx];
		// Only the selected circle is at full scale; the others keep circleDefaultScaler.
		circleList [currIdx].localScale = Vector3.one;
		content.anchoredPosition = new Vector2 (anchoredMaxPosX * wayPoints[nextIdx] * -1, 0f);
		SetStartButtonColor (lastStageIdx);
		cam.backgroundColor = GameColor.GetTheme (nextIdx).bg;
		for (int i = 0; i < nextPrevButtons.Length; i++) {
			nextPrevButtons [i].color = GameColor.GetTheme (nextIdx).buttons[0];
		}
		stageInfoView.InitStageInfoView (nextIdx);
	}

	void Update() {
		if (isLerping) {
			LerpToElement ();
			// The lerp ends once snapTime has passed, and StopLerping then applies the exact end
			// values.
			if (ShouldStopLerp ()) {
				isLerping = false;
				StopLerping ();
			} 
		}
	}
		
	public int GetStageIdx() {
		return nextIdx;
	}

	private void SetStartButtonColor(int stageIdx) {
		// The start button is enabled only for unlocked real stages; the coming-soon slot always
		// gets the disabled colors.
		if (nextIdx <= stageIdx && nextIdx < circleList.Count - 1) {
			startButton.color = GameColor.GetTheme (nextIdx).buttons [0];
			startText.color = Color.white;
			startBtnAni.enabled = true;
		} else {
			startButton.color = GameColor.GetTheme (nextIdx).startBtnDisable [0];
			startText.color = GameColor.GetTheme (nextIdx).startBtnDisable [1];
			startBtnAni.enabled = false;
		}
	}

	public void OnValueChanged(Vector2 val) {
		// Expects the ScrollRect's normalized position, whose x is on the same scale as wayPoints.
		currVal = val.x;	
	}

	public void OnPressedDown(BaseEventData e) {
		// Records where the press began and halts any snap, so dragging takes over from the
		// current position.
		pressPos = e.currentInputModule.input.mousePosition;
		StopLerping ();
	}

	public void OnPressedUp(BaseEventData e) {
		// A move under 20 pixels on both axes counts as a tap, which tries to start the selected
		// stage instead of snapping.
		if (Mathf.Abs(e.currentInputModule.input.mousePosition.x - pressPos.x) < 20f 
				&& Mathf.Abs(e.currentInputModule.input.mousePosition.y - pressPos.y) < 20f) {
			if (Singleton<SelectStageController>.Instance.CanPressStartButton ()) {
				Singleton<SelectStageController>.Instance.OnPressedStart ();
			}

			return;
		}

		int nextVal = 0;
		// The threshold is 7% of one circle's normalized spacing. With 11 circles the spacing is
		// 0.1, so staying within 0.007 of currIdx counts as no move.
		if (Mathf.Abs (wayPoints [currIdx] - currVal) < stageImgSpace/anchoredMaxPosX * 0.07f) {
			nextVal = currIdx;
		} else {
			// Otherwise the nearest waypoint other than currIdx wins, so even a short drag moves
			// to a neighbor. The search starts from an index that is not currIdx.
			nextVal = currIdx == 0 ? 1 : 0;
			for (int i = 0; i < wayPoints.Length; i++) {
				if (i == currIdx)
					continue;
				if (Mathf.Abs (wayPoints [i] - currVal) < Mathf.Abs (wayPoints [nextVal] - currVal)) {
					nextVal = i;
				}
			}
		}

		// When the target is currIdx the two indices are swapped. Both stay on currIdx if they
		// were equal, as StopLerping in OnPressedDown leaves them.
		if (currIdx == nextVal) {
			int temp = nextIdx;
			nextIdx = currIdx;
			currIdx = temp;
		} else {
			nextIdx = nextVal;
		}
		// StartLerping reads currVal to work out where the content ends up.
		currVal = wayPoints [nextVal];

		StartLerping ();

	}

	private void StartLerping() {
		isLerping = true;
		lerpCurrTime = 0f;
		// The start values are captured here so the interpolation begins from wherever the release
		// left things.
		releasedPosX = content.anchoredPosition.x;
		releasedColor = cam.backgroundColor;
		releasedStartButton = startButton.color;
		releasedStartTextColor = startText.color;
		// With anchoredMaxPosX 3600 and currVal 0.5, endPosX is -1800.
		endPosX = anchoredMaxPosX * currVal * -1;

		//start button flicker ani play
		if (lastStageIdx < nextIdx || nextIdx == circleList.Count - 1) {
			//locked
			startBtnAni.enabled = false;
		} else {
			//unlocked
			startBtnAni.enabled = true;
		}

		// The changes that depend on the index happen once, here: info text, coin shadow, arrow
		// colors and GlobalValue.currStageIdx.
		if (currIdx != nextIdx) {
			releasedCurrVec = circleList [currIdx].localScale;
			releasedNextVec = circleList [nextIdx].localScale;
			//edit information text
			stageInfoView.ChangeTextColor(nextIdx);
			Singleton<CoinArea>.Instance.ChangeShadowColor (nextIdx);
			GlobalValue.currStageIdx = nextIdx;
			for (int i = 0; i < nextPrevButtons.Length; i++) {
				nextPrevButtons [i].color = GameColor.GetTheme (nextIdx).buttons[0];
			}
		}
	}

	private void LerpToElement() {
		//set idx, change color
		//edit button
		//background color
		lerpCurrTime += Time.deltaTime;
		// t passes 1 on the last frame, but the Lerp calls clamp t, so the end values hold.
		float t = lerpCurrTime / snapTime;
		content.anchoredPosition = new Vector2 (Mathf.Lerp (releasedPosX, endPosX, t), 0f);
		// Locked stages and the coming-soon slot fade to the disabled colors; the other slots fade
		// to the theme button color and white.
		if (lastStageIdx < nextIdx || nextIdx == circleList.Count - 1) {
			startButton.color = Color.Lerp (releasedStartButton, GameColor.GetTheme (nextIdx).startBtnDisable [0], t);
			startText.color = Color.Lerp (releasedStartTextColor, GameColor.GetTheme (nextIdx).startBtnDisable [1], t);
		} else {
			startButton.color = Color.Lerp (releasedStartButton, GameColor.GetTheme (nextIdx).buttons [0], t);
			startText.color = Color.Lerp (releasedStartTextColor, Color.white, t);
		}
		cam.backgroundColor = Color.Lerp (releasedColor, GameColor.GetTheme (nextIdx).bg, t);
		// Circles rescale only when the index changes, the new one growing to 1 and the old one
		// shrinking to the default.
		if (nextIdx != currIdx) {
			circleList [nextIdx].localScale = Vector2.Lerp (releasedNextVec, Vector2.one, t);
			circleList [currIdx].localScale = Vector2.Lerp (releasedCurrVec, new Vector2(circleDefaultScaler,circleDefaultScaler), t);
		}

	}

	private void StopLerping() {
		// The snap happens only when a lerp was running; otherwise just the index sync below takes
		// place.
		if (isLerping) {
			circleList [currIdx].localScale = new Vector2(circleDefaultScaler, circleDefaultScaler);
			circleList [nextIdx].localScale = Vector2.one;
			cam.backgroundColor = GameColor.GetTheme (nextIdx).bg;
			//change lock button
			if (lastStageIdx < nextIdx || nextIdx == circleList.Count - 1) {
				startButton.color = GameColor.GetTheme (nextIdx).startBtnDisable [0];
				startText.color = GameColor.GetTheme (nextIdx).startBtnDisable [1];
			} else {
				startButton.color = GameColor.GetTheme (nextIdx).buttons [0];
				startText.color = Color.white;
			}
		}
		isLerping = false;
		// currIdx always ends up equal to nextIdx, so the next step starts from the circle being
		// shown.
		currIdx = nextIdx;
	}

	private bool ShouldStopLerp() {
		return lerpCurrTime >= snapTime || !isLerping;
	}

	/// <summary>
	/// Steps one circle per arrow press. The index is clamped to the slot range, and at either end
	/// the lerp still runs with both indices equal.
	/// </summary>
	public void OnPressedNextButton(bool isNext) {
		if (isLerping) {
			StopLerping ();
		}

		currIdx = nextIdx;
		// With 11 circles and nextIdx 10, pressing next leaves the index at 10.
		nextIdx = Mathf.Clamp (isNext ? nextIdx + 1 : nextIdx - 1, 0, circleList.Count - 1);
		currVal = wayPoints [nextIdx];
	

		StartLerping ();
	}
}
