/*
 * Base behaviour for popups that are hidden at zero scale and shown at full scale. PreInit
 * localizes the title and hides the object, ShowPopup and HidePopup toggle scale, activity and
 * isShown, and subclasses hook into ShowDone.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BasePopup : MonoBehaviour {
	[SerializeField]
	protected Text titleText;
	[SerializeField]
	private string titleTextKey;

	public bool isShown { get; set; }

	public virtual void PreInit() {
		if (titleText != null) {
			if (!String.IsNullOrEmpty(titleTextKey)) {
				titleText.text = GameUtil.GetTextValue(titleTextKey, titleText);
			}
		}

		transform.localScale = Vector2.zero;
		gameObject.SetActive(false);
	}

	public virtual void SetTexts() {}
	public virtual void ShowPopup() {
		gameObject.SetActive(true);

		// Stops any scaling coroutine that is still running, so it cannot overwrite the full scale
		// set next.
		StopAllCoroutines();
		transform.localScale = Vector3.one;
        ShowDone();

		// isShown is still false while ShowDone runs.
		isShown = true;
	}

	protected virtual void ShowDone() {}

	private IEnumerator Scaling(Vector3 start, Vector3 end, float time) {
		float currTime = 0.0f;

		while (currTime < time) {
			currTime += Time.deltaTime;
			transform.localScale = EasingUtil.EaseVector3(EasingUtil.easeOutBack, start, end, currTime / time);
			yield return null;
		}
		transform.localScale = end;
	    ShowDone();
	}


	public virtual void HidePopup() {
		isShown = false;
		transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}

	public void OnPressedClose() {
		PopupManager.Instance.PopHidePopup();
	}
}
