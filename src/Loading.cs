/*
 * Sizes the loading background and the country-specific splash logo, then loads
 * GlobalValue.nextScene asynchronously. Scene activation is held back until at least minDelay
 * seconds have passed, even if loading finishes sooner. Cross-promotion setup starts only when the
 * next scene is SelectStage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour
{
    [SerializeField] private float minDelay;
    [SerializeField] private Image bgImage;
    [SerializeField] private Image logoImg;
    [SerializeField] private Sprite[] splash;

    private AsyncOperation asyncOp;

    private void Start()
    {
        if (GlobalValue.nextScene == "SelectStage")
        {
            StartCoroutine(GarmeRen.CrossPromotionManager_new.Instance.InitCrossPromotionMgr());
        }

        if (GameUtil.IsIphoneX())
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
        }

        RectTransform bgRT = bgImage.GetComponent<RectTransform>();
        int width = GameUtil.GetNormalizedWidth();
        // Keeps the background's aspect ratio at the new width, e.g. a 1080x1920 rect at width
        // 1242 becomes 1242x2208.
        float height = width * bgRT.sizeDelta.y / bgRT.sizeDelta.x;
        bgRT.sizeDelta = new Vector2(width, height);

        // Country type value 1 selects the first splash sprite.
        logoImg.sprite = splash[(int)Singleton<CountryManager>.Instance.currCountryType - 1];

        RectTransform logoRT = logoImg.GetComponent<RectTransform>();
        logoImg.SetNativeSize();
        // The logo is shown at 66% of the sprite's native size, e.g. 300x150 becomes 198x99.
        logoRT.sizeDelta = new Vector2(logoRT.sizeDelta.x * 0.66f, logoRT.sizeDelta.y * 0.66f);

        StartCoroutine(StartLoad());
    }

    private IEnumerator StartLoad()
    {
        asyncOp = SceneManager.LoadSceneAsync(GlobalValue.nextScene);
        asyncOp.allowSceneActivation = false;
        float currTime = 0.0f;

        while (currTime < minDelay)
        {
            currTime += Time.deltaTime;
            yield return null;
        }

        asyncOp.allowSceneActivation = true;
    }
}
