/*
 * Fills a language-choice panel. InitCheckCountry shows either the Korean or the Japanese option
 * object and sets that option's text, then sets the shared title and English texts. Any value
 * other than Japanese gets the Korean layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckCountry : MonoBehaviour {

	//need serialize field
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text englishText;
	[SerializeField]
	private Text koreanText;
	[SerializeField]
	private Text japanText;
	[SerializeField]
	private GameObject korObj;
	[SerializeField]
	private GameObject japObj;

	public void InitCheckCountry(CountryType ct) {
		switch (ct) {
		case CountryType.Korean :
			korObj.SetActive (true);
			japObj.SetActive (false);
			koreanText.text = GameUtil.GetTextValue ("choiceTextKorean", koreanText);
			break;
		case CountryType.Japanese :
			korObj.SetActive (false);
			japObj.SetActive (true);
			japanText.text = GameUtil.GetTextValue ("choiceTextKorean", japanText);
			break;
		// The default case repeats the Korean case, so an unlisted CountryType still leaves
		// exactly one of the two option objects active.
		default : 
			korObj.SetActive (true);
			japObj.SetActive (false);
			koreanText.text = GameUtil.GetTextValue ("choiceTextKorean", koreanText);
			break;
		}

		titleText.text = GameUtil.GetTextValue ("choiceTextTitle", titleText);
		englishText.text = GameUtil.GetTextValue ("choiceTextEnglish", englishText);
	}

	public void ShowCheckCountry() {

	}
}
