/*
 * Tutorial pages in a snap scroll view, each with an Animator that plays a clip named after the
 * current CountryType; only the page in view animates. SetTexts fills the descriptions and splits
 * per-language strings into single-character texts. OnListen, the snap callback, switches the
 * running animator when the page changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class TutorialPopup : BasePopup , ISnapListen{
    [SerializeField]  private SnapScrollView snapScroll;
    [SerializeField] private Text[] tutoDescs;
    [SerializeField] private Animator[] anis;

    [SerializeField] private string[] t1Tutorial;
    [SerializeField] private string[] t2Tutorial;
    [SerializeField] private string[] t3Tutorial;

    [SerializeField] private Text[] t1Texts;
    [SerializeField] private Text[] t2Texts;
    [SerializeField] private Text[] t3Texts;

    private int currIdx = 0;

    public override void PreInit() {
        base.PreInit();
        snapScroll.InitSnapScrollView(0 , this);   
    }

    public override void SetTexts() {
        base.SetTexts();
		for(int i = 0 ; i < tutoDescs.Length ; i ++) {
			tutoDescs[i].text = GameUtil.GetTextValue("tutorial" + (i + 1 ), tutoDescs[i]);
		}

        CountryType current = Singleton<CountryManager>.Instance.currCountryType;
        for (int i = 0; i < t1Texts.Length; i++) {
            // Each tutorial array holds one string per language, indexed by the country enum value
            // minus 1. Character i of that string fills text i, so the string must be at least as
            // long as the text array.
            t1Texts[i].text = t1Tutorial[(((int)current)-1)][i].ToString();
            t1Texts[i].font = Singleton<CountryManager>.Instance.GetCurrFontByCurrCountry(t1Texts[i].text);
        }
        for (int i = 0; i < t2Texts.Length; i++) {
            t2Texts[i].text = t2Tutorial[(((int)current) - 1)][i].ToString();
            t2Texts[i].font = Singleton<CountryManager>.Instance.GetCurrFontByCurrCountry(t2Texts[i].text);
        }
        for (int i = 0; i < t3Texts.Length; i++) {
            t3Texts[i].text = t3Tutorial[(((int)current) - 1)][i].ToString();
            t3Texts[i].font = Singleton<CountryManager>.Instance.GetCurrFontByCurrCountry(t3Texts[i].text);
        }

    }

	public override void ShowPopup () {
		base.ShowPopup();

        // Both show paths disable every animator first, so only the starting page's animator runs.
        snapScroll.SetPageForIndex(0);

        for (int i = 0; i < anis.Length; i++) {
            anis[i].enabled = false;
        }
        SetAnimation(0);
	}

    public void ShowTutorialPopup(int startIdx) {
        base.ShowPopup();
        snapScroll.SetPageForIndex(startIdx);

        for (int i = 0; i < anis.Length; i++) {
            anis[i].enabled = false;
        }

        SetAnimation(startIdx);
    }

    public void OnListen(int idx) {
        // Ignores snaps to the page that is already animating.
        if (idx == currIdx) return;

        anis[currIdx].enabled = false;

        SetAnimation(idx);
    }

    private void SetAnimation(int newIdx) {
        anis[newIdx].enabled = true;
        anis[newIdx].Play(Singleton<CountryManager>.Instance.currCountryType.ToString(), 0, 0);
        currIdx = newIdx;
    }
}
