/*
 * Chooses the game's language, country setting and fonts. The device language selects the
 * localization file through SetLanguage and a default CountryType through
 * GetCountryBySystemLanguage. ChangeCountryType stores a chosen country, switches the
 * country-specific collect list and stage map, and restarts from the Splash scene. Font lookup
 * picks the Korean, Japanese or one of two English fonts, with the light English font kept for a
 * few fixed labels.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CountryManager : Singleton<CountryManager>
{
    [SerializeField]private Font koreanFont;
    [SerializeField]private Font englishFont;
    [SerializeField]private Font englishLightFont;
    [SerializeField]private Font japanFont;
        
    public CountryType currCountryType { get; private set; }

    void Awake()
    {
        if (Singleton<CountryManager>.Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Only Korean and Japanese map to their own CountryType; every other system language,
    /// including the ones SetLanguage localizes, falls back to English.
    /// </summary>
    public CountryType GetCountryBySystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                return CountryType.Korean;
            case SystemLanguage.Japanese:
                return CountryType.Japanese;
            default:
                return CountryType.English;
        }
    }

    /// <summary>
    /// Depends only on Application.systemLanguage and not on the stored CountryType, so the
    /// localization language can differ from the chosen country; any language not listed loads
    /// "en".
    /// </summary>
    public void SetLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                LanguageManager.Instance.ChangeLanguage("ko");
                break;
            case SystemLanguage.English:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
            case SystemLanguage.Japanese:
                LanguageManager.Instance.ChangeLanguage("ja");
                break;
            case SystemLanguage.ChineseSimplified:
                LanguageManager.Instance.ChangeLanguage("zh-CN");
                break;
            case SystemLanguage.ChineseTraditional:
                LanguageManager.Instance.ChangeLanguage("zh-TW");
                break;
            case SystemLanguage.French:
                LanguageManager.Instance.ChangeLanguage("fr");
                break;
            case SystemLanguage.German:
                LanguageManager.Instance.ChangeLanguage("de");
                break;
            case SystemLanguage.Indonesian:
                LanguageManager.Instance.ChangeLanguage("id");
                break;
            case SystemLanguage.Portuguese:
                LanguageManager.Instance.ChangeLanguage("pt");
                break;
            case SystemLanguage.Russian:
                LanguageManager.Instance.ChangeLanguage("ru");
                break;
            case SystemLanguage.Spanish:
                LanguageManager.Instance.ChangeLanguage("es");
                break;
            case SystemLanguage.Thai:
                LanguageManager.Instance.ChangeLanguage("th");
                break;
            case SystemLanguage.Turkish:
                LanguageManager.Instance.ChangeLanguage("tr");
                break;
            case SystemLanguage.Vietnamese:
                LanguageManager.Instance.ChangeLanguage("vi-VN");
                break;
            case SystemLanguage.Arabic:
                LanguageManager.Instance.ChangeLanguage("ar");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
        }
    }

    public void ChangeCountryType(CountryType newCT)
    {
        // Order matters: the type is persisted and the flags reset before the collect list and
        // stage map are switched, and the scene load comes last so that the restarted Splash reads
        // the saved value.
        currCountryType = newCT;
        Singleton<PlayerPrefsManager>.Instance.SetCountryType(currCountryType);
        Singleton<PlayerPrefsManager>.Instance.ResetFlags();
        Singleton<CollectingManager>.Instance.ChangeCurrCountryCollectList(currCountryType);
        Singleton<StageMapManager>.Instance.ChangeStageMap(currCountryType);

        SceneManager.LoadScene(SceneType.Splash.ToString());
    }

    /// <summary>
    /// Chooses by device language. For Korean, text whose first character is an ASCII letter gets
    /// an English font, so source must not be empty. Languages other than English, Korean and
    /// Japanese use englishFont.
    /// </summary>
    public Font GetCurrFont(string source)
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                return (IsLightString(source)) ? englishLightFont : englishFont;
            case SystemLanguage.Korean:
                if (IsEnglish(source[0]))
                    return IsLightString(source) ? englishLightFont : englishFont;
                else
                    return koreanFont;
            case SystemLanguage.Japanese:
                return japanFont;
            default:
                return englishFont;
        }           
    }

    /// <summary>
    /// Applies the same rules as GetCurrFont, but keys on the chosen currCountryType instead of the
    /// device language.
    /// </summary>
    public Font GetCurrFontByCurrCountry(string source)
    {
        switch (currCountryType)
        {
            case CountryType.English:
                return (IsLightString(source)) ? englishLightFont : englishFont;
            case CountryType.Korean:
                if (IsEnglish(source[0]))
                    return IsLightString(source) ? englishLightFont : englishFont;
                else
                    return koreanFont;
            case CountryType.Japanese:
                return japanFont;
            default:
                return englishFont;
        }
    }

    public bool IsEnglish(char ch)
    {
        // Only ASCII letters count; e.g. 'R' returns true, while '1' or 'é' returns false.
        if (('a' <= ch && ch <= 'z' ) || ('A' <= ch && ch <= 'Z'))
            return true;

        return false;
    }

    public bool IsKorean(char ch)
    {
        if ((0xAC00 <= ch && ch <= 0xD7A3) || // 가-힣
            0x3131 <= ch && ch <= 0x318E)  // 한글 호환 자모
            return true;

        return false;
    }

    public bool IsLightString(string source)
    {
        // Exact, case-sensitive match against three labels; any other string, including a
        // translated label, gets the regular English font.
        if (source == "Reward" ||
            source == "Next Level" ||
            source == "Collecting reward") return true;
        else return false;
    }

}
