/*
 * Shows the language choices and the credits. PreInit colors the current language's button
 * differently from the others, and pressing another button switches the game language.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
public class CreditPopup : BasePopup {
    [SerializeField] private Text langaugeText;
    [SerializeField] private Text creditText;


    [SerializeField] private Button[] buttons;
    public override void PreInit() {
        base.PreInit();
        
        CountryType currCountry = Singleton<CountryManager>.Instance.currCountryType;
        for (int i = 0; i < buttons.Length; i++) {
            ColorBlock c = buttons[i].colors;
            // Button i matches the country enum value i + 1, so only the current language's button
            // gets the first color.
            if (i == ((int)currCountry)-1) {
               c.normalColor = GameColor.hexToColor("E28100");
               c.highlightedColor = GameColor.hexToColor("E28100");
            } else {
                c.normalColor = GameColor.hexToColor("FFA912");
                c.highlightedColor = GameColor.hexToColor("FFA912");
            }

            buttons[i].colors = c;
        }
    }
    public override void SetTexts() {
        base.SetTexts();

        langaugeText.text = GameUtil.GetTextValue("gameLanguage",langaugeText);

        creditText.text = GameUtil.GetTextValue("credit", creditText);
    }

    public void OnPressedCountryButton(string country) {
        // Pressing the current language does nothing. The string must match a CountryType name
        // exactly, and names other than the three listed are ignored.
        if (Singleton<CountryManager>.Instance.currCountryType.ToString() == country) return;

        if (country == "Korean") {
            Singleton<CountryManager>.Instance.ChangeCountryType(CountryType.Korean);
        } else if (country == "English") {
            Singleton<CountryManager>.Instance.ChangeCountryType(CountryType.English);
        } else if (country == "Japanese") {
            Singleton<CountryManager>.Instance.ChangeCountryType(CountryType.Japanese);
        }
    }
}
