/*
 * Runs the startup screen: one-time engine setup on first access, language selection, logo and
 * background sizing, and the decision whether the player must pick a country. Start sets
 * isWaitingSplash when a choice is needed. CheckLogoEnd waits for both Unity's splash screen and
 * that flag, and OnPressedCountry clears the flag. After that the Loading scene opens, with
 * SelectStage as the next scene.
 */
using System.Collections;
using Assets.SimpleAndroidNotifications;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    [SerializeField] private Image bgImage;
    [SerializeField] private Image logoImage;
    [SerializeField] private CheckCountry checkCountry;
    [SerializeField] private Sprite[] splash;

    private bool isWaitingSplash = false;

    void Start()
    {
        if (GlobalValue.isFirstAccess)
        {
            Input.multiTouchEnabled = false;

            Application.targetFrameRate = 60;

            Debug.logger.logEnabled = false;
            
            DOTween.Init(true, true, LogBehaviour.ErrorsOnly);
            NotificationManager.InitNotification();
            Singleton<InAppPurchaser>.Instance.InitializePurchasing();
        }

        Singleton<CountryManager>.Instance.SetLanguage();

        // Stores a time that is already intersitialDelaySec in the past, as if that much time had
        // gone by since the last interstitial.
        Singleton<PlayerPrefsManager>.Instance.SetIntersitialDateTime(System.DateTime.Now.AddSeconds(-GlobalValue.intersitialDelaySec));
        Singleton<ADManager>.Instance.ResetAdTimeButtonList();
        
        //IOS대응
        if (GameUtil.IsIphoneX())
        {            
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }

        CountryType currCountryType = Singleton<PlayerPrefsManager>.Instance.GetCountryType();
        CountryType selectedCountryType = Singleton<CountryManager>.Instance.GetCountryBySystemLanguage();

        //로고 이미지 바꾸기 
        if (currCountryType == CountryType.NONE)
        {
            // The sprite index is the CountryType value minus one, so the splash array must follow
            // CountryType order starting from the value 1; OnPressedCountry uses the same mapping.
            logoImage.sprite = splash[(int)selectedCountryType - 1];
        }
        else
        {
            logoImage.sprite = splash[(int)currCountryType - 1];
        }
        SizeSettingLogoImg();

        //배경 이미지 해상도에 맞게 사이즈 맞추기 
        RectTransform bgTrs = bgImage.GetComponent<RectTransform>();
        int normalizeW = GameUtil.GetNormalizedWidth();
        // Scales the height to keep the aspect ratio at the normalized width; e.g. a 720x1280
        // image at width 1080 becomes 1080x1920.
        float newH = (normalizeW * bgTrs.sizeDelta.y) / bgTrs.sizeDelta.x;
        bgTrs.sizeDelta = new Vector2(normalizeW, newH);

        isWaitingSplash = false;
        if (currCountryType == CountryType.NONE)
        {
            GlobalValue.isFirstStartApp = true;
            // Countries with a selectable language pack wait for the player through the
            // checkCountry panel; the rest get English without being asked.
            if (GameUtil.IsSelectLanguegePackCountry(selectedCountryType))
            {
                isWaitingSplash = true;
                checkCountry.InitCheckCountry(selectedCountryType);
            }
            else
            {
                Singleton<CountryManager>.Instance.ChangeCountryType(CountryType.English);
            }
                
        }
        else
        {
            GlobalValue.isFirstStartApp = false;
            Singleton<CountryManager>.Instance.ChangeCountryType(currCountryType);
        }

        checkCountry.gameObject.SetActive(isWaitingSplash);

        StartCoroutine(CheckLogoEnd());
    }

    IEnumerator CheckLogoEnd()
    {
        while (!UnityEngine.Rendering.SplashScreen.isFinished)
        {
            yield return null;
        }

        // Released by OnPressedCountry; when no choice was needed, the flag is already false.
        while (isWaitingSplash)
        {
            yield return null;
        }

        GlobalValue.nextScene = SceneType.SelectStage.ToString();
        SceneManager.LoadScene(SceneType.Loading.ToString());
    }
    
    public void OnPressedCountry(int countryIdx)
    {
        Singleton<CountryManager>.Instance.ChangeCountryType((CountryType)countryIdx);
        logoImage.sprite = splash[countryIdx-1];
        SizeSettingLogoImg();
        checkCountry.gameObject.SetActive(false);
        isWaitingSplash = false;
    }

    void SizeSettingLogoImg()
    {
        RectTransform logoImgTrs = logoImage.GetComponent<RectTransform>();
        logoImage.SetNativeSize();
        // Shrinks the native size to 66 percent, e.g. 600x300 becomes 396x198.
        logoImgTrs.sizeDelta = new Vector2(logoImgTrs.sizeDelta.x * 0.66f
                                                , logoImgTrs.sizeDelta.y * 0.66f);
    }
}
