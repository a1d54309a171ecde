/*
 * Styles one level button on the level-select tower and opens that level. InitLevelButton stores
 * the zero-based index, shows it one-based and sets colors, interactivity and the start icon by
 * state. The press handler stores the index globally and loads the in-game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

	//need serialize field
	[SerializeField]
	private Image buttonBg;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private GameObject startIcon;
	[SerializeField]
	private Button lvButton;

	private int myLvIndex = 0;

	public void InitLevelButton(int levelIdx, ButtonType buttonType) {
		myLvIndex = levelIdx;
		// The label is one-based: levelIdx 0 is shown as 1.
		levelText.text = GameUtil.GetFormatedTextValue("levelButton", levelIdx + 1, levelText);

		switch (buttonType) {
		// Locked takes the second theme color and cannot be pressed. Challanging and Cleard share
		// the first color and white text, and differ only in whether the start icon shows.
		case ButtonType.Locked:
			buttonBg.color = GameColor.GetCurrTheme ().lvButtons [1];
			levelText.color = GameColor.GetCurrTheme ().lvButtonDisableText;
			lvButton.interactable = false;
			startIcon.SetActive (false);
			break;
		case ButtonType.Challanging:
			buttonBg.color = GameColor.GetCurrTheme ().lvButtons [0];
			levelText.color = Color.white;
			lvButton.interactable = true;
			startIcon.SetActive (true);
			break;
		case ButtonType.Cleard:
			buttonBg.color = GameColor.GetCurrTheme ().lvButtons [0];
			levelText.color = Color.white;
			lvButton.interactable = true;
			startIcon.SetActive (false);
			break;
		}

	}

	public void OnPressedLevelButton() {
		// The index is set before LoadScene, so it is already in place when the next scene starts.
		GlobalValue.currLevelIdx = myLvIndex;
		Singleton<SoundManager>.Instance.PlayEffect (EffectSound.Touch);
		SceneManager.LoadScene (SceneType.InGame.ToString ());
	}
}
