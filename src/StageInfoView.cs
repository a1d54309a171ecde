/*
 * Shows the name and progress of the stage selected in the carousel. ChangeTextColor runs on each
 * change of selection: it sets the stage title, scales a big text in or out and writes a
 * done/total count as rich text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageInfoView : MonoBehaviour {

	//need serialize field
	[SerializeField]
	private Text stageNameText;
	[SerializeField]
	private Text stageProgressText;
	[SerializeField]
	private Transform bigTextTrs;

	private int curStageIdx;

	public void InitStageInfoView(int startStageIdx = 0) {
		bigTextTrs.localScale = Vector2.zero;
		curStageIdx = startStageIdx;
		ChangeTextColor (curStageIdx);
	}

	public void ChangeTextColor(int stageIdx) {
		// Finishing any running tween first means a quick change of selection starts the new scale
		// from the old tween's end value.
		bigTextTrs.DOComplete ();

		// From index 10 the big text appears and numbering starts again: index 10 shows 1, while
		// index 9 shows 10.
		if (stageIdx >= 10) {
			bigTextTrs.DOScale (1f, 0.4f).SetEase (Ease.OutBack);
			stageNameText.text = GameUtil.GetFormatedTextValue ("stageTitle", stageIdx - 9, null);
		} else {
			bigTextTrs.DOScale (0f, 0.2f).SetEase (Ease.InSine);
			stageNameText.text = GameUtil.GetFormatedTextValue ("stageTitle", stageIdx + 1, null);
		}
			
		StageLevel lastP = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ();
		// Progress is 0 for stages after the saved one, the saved level index for the saved stage,
		// and the full level count for earlier stages.
		if (lastP.stageIdx < stageIdx) {
			//locked
			stageProgressText.text = MakeProgressTextFormat (stageIdx, 0);
		} else if (lastP.stageIdx == stageIdx) {
			//challanging
			stageProgressText.text = MakeProgressTextFormat (stageIdx, Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel ().levelIdx);
		} else {
			//clear
			stageProgressText.text = MakeProgressTextFormat (stageIdx, Singleton<StageMapManager>.Instance.GetStageLevelCount (stageIdx));
		}
	}

	private string MakeProgressTextFormat(int stageIdx, int progressLevelCnt) {
		// For example, 3 of 20 gives a white 3 followed by /20 in the theme's text color.
		return "<color=white>" + progressLevelCnt + "</color>" +
		"<color=" + GameColor.GetTheme (stageIdx).textColor + ">" + "/" + Singleton<StageMapManager>.Instance.GetStageLevelCount(stageIdx) + "</color>";
	}

}
