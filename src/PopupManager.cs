/*
 * Persistent singleton that builds, shows and hides each scene's popups. A scene calls InitPopups
 * with its type and a parent transform, which creates a new popup root, a dimming overlay and only
 * the popups that scene uses, registered in popupDic. Show methods raise a popup to the top
 * sibling, fade in the dimming and push its type on popupStack; PopHidePopup, also fired by
 * clicking the dimming, hides the topmost popup and turns the dimming off once the stack is empty.
 * Awake also fills the per-country tutorial tables in GlobalValue that GameUtil.IsTutorialLevel
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PopupManager : Singleton<PopupManager> {
    /// <summary>
    /// Prefabs set in the Inspector; CreatePopup picks one per PopupType, and two popup types share
    /// the InterstitialTutoPopup class.
    /// </summary>
    [SerializeField] Transform popupRootPrefab;
    [SerializeField] Image dimmingImgPrefab;
    [SerializeField] HintPopup hintPopupPrefab;
    [SerializeField] ShopPopup shopPopupPrefab;
    [SerializeField] TutorialPopup tutorialPopupPrefab;
    [SerializeField] StageClearPopup stageClearPopupPrefab;
    [SerializeField] ShowAdPopup showAdPopupPrefab;
    [SerializeField] CollectPopup collectPopupPrefab;
    [SerializeField] CollectDetailPopup collectDetailPopupPrefab;
    [SerializeField] CreditPopup creditPopupPrefab;
    [SerializeField] CoinAdPopup coinAdPopupPrefab;
    [SerializeField] InterstitialTutoPopup settingTutoPrefab;
    [SerializeField] InterstitialTutoPopup koreanTutoPrefab;

    Image dimming;
    Transform popupRoot;
    /// <summary>
    /// Holds only popups created for the current scene; show requests for other types log an error
    /// or return.
    /// </summary>
    Dictionary<PopupType, BasePopup> popupDic;
    /// <summary>
    /// Most recently shown popup on top; showing one type twice pushes it twice.
    /// </summary>
    public Stack<PopupType> popupStack { get; private set; }

    void Awake(){
        if(Singleton<PopupManager>.Instance != this){
            Destroy(gameObject);
            return;
        }

        popupStack = new Stack<PopupType>();
        popupDic = new Dictionary<PopupType, BasePopup>();

        // Runs only in the surviving instance, so the GlobalValue tables are filled once per app
        // run; a second Add with the same key would throw.
        InitTutorialSL();

        DontDestroyOnLoad(gameObject);
    }

    void InitTutorialSL(){
        // Korean reaches the second and third tutorials earlier: (0,11) and (0,15), against (0,15)
        // and (0,18) for English and Japanese.
        GlobalValue.tuto1.Add(CountryType.Korean, new StageLevel(0,0));
        GlobalValue.tuto1.Add(CountryType.English, new StageLevel(0,0));
        GlobalValue.tuto1.Add(CountryType.Japanese, new StageLevel(0,0));
        
        GlobalValue.tuto2.Add(CountryType.Korean, new StageLevel(0,11));
        GlobalValue.tuto2.Add(CountryType.English, new StageLevel(0,15));
        GlobalValue.tuto2.Add(CountryType.Japanese, new StageLevel(0,15));
        
        GlobalValue.tuto3.Add(CountryType.Korean, new StageLevel(0,15));
        GlobalValue.tuto3.Add(CountryType.English, new StageLevel(0,18));
        GlobalValue.tuto3.Add(CountryType.Japanese, new StageLevel(0,18));
    }

    /// <summary>
    /// Must run after each scene load before any Show call; the previous root is not reused, and
    /// the dictionary and stack are cleared so every popup is rebuilt under the new root.
    /// </summary>
    public void InitPopups(SceneType sceneType, Transform popupRootParent){
        // The root must exist first because InitDimming and CreatePopup both parent into it.
        popupRoot = MakePopupRoot(popupRootParent);
        InitDimming();

        popupDic.Clear();
        popupStack.Clear();

        switch(sceneType){
            case SceneType.SelectStage:
                popupDic.Add(PopupType.ShopPopup, CreatePopup(PopupType.ShopPopup));
                popupDic.Add(PopupType.TutorialPopup, CreatePopup(PopupType.TutorialPopup));
                popupDic.Add(PopupType.CreditPopup, CreatePopup(PopupType.CreditPopup));
                popupDic.Add(PopupType.CollectPopup, CreatePopup(PopupType.CollectPopup));
                // The settings tutorial is created only on the first app start.
                if(GlobalValue.isFirstStartApp){
                    popupDic.Add(PopupType.SettingTuto, CreatePopup(PopupType.SettingTuto));
                }
                break;
            case SceneType.SelectLevel:
                popupDic.Add(PopupType.ShopPopup, CreatePopup(PopupType.ShopPopup));
                popupDic.Add(PopupType.CoinAdPopup, CreatePopup(PopupType.CoinAdPopup));
                break;
            case SceneType.InGame:
                popupDic.Add(PopupType.HintPopup, CreatePopup(PopupType.HintPopup));
                popupDic.Add(PopupType.ShopPopup, CreatePopup(PopupType.ShopPopup));
                popupDic.Add(PopupType.TutorialPopup, CreatePopup(PopupType.TutorialPopup));
                popupDic.Add(PopupType.StageClearPopup, CreatePopup(PopupType.StageClearPopup));
                popupDic.Add(PopupType.ShowAdPopup, CreatePopup(PopupType.ShowAdPopup));
                popupDic.Add(PopupType.CollectPopup, CreatePopup(PopupType.CollectPopup));
                popupDic.Add(PopupType.CollectDetailPopup, CreatePopup(PopupType.CollectDetailPopup));
                popupDic.Add(PopupType.KoreanTuto, CreatePopup(PopupType.KoreanTuto));
                break;
        }
    }

    public void ChangeTextByLangauge(CountryType ct){
        // Each created popup re-reads its own texts, so popups built before a language change show
        // the new language.
        foreach(KeyValuePair<PopupType, BasePopup> pair in popupDic){
            pair.Value.SetTexts();
        } 
    }

    Transform MakePopupRoot(Transform parent){
        // A zero sizeDelta makes a root with stretched anchors match its parent, and
        // SetAsLastSibling draws it above the parent's other children.
        RectTransform popupRoot = Instantiate(popupRootPrefab).GetComponent<RectTransform>();
        popupRoot.SetParent(parent,false);
        popupRoot.localPosition = Vector2.zero;
        popupRoot.sizeDelta = Vector2.zero;
        popupRoot.SetAsLastSibling();
        return popupRoot;
    }

    BasePopup CreatePopup(PopupType popupType){
        BasePopup popup = null;

        switch(popupType){
            case PopupType.HintPopup: popup = Instantiate(hintPopupPrefab); break;
            case PopupType.ShopPopup: popup = Instantiate(shopPopupPrefab); break;
            case PopupType.TutorialPopup: popup = Instantiate(tutorialPopupPrefab); break;
            case PopupType.StageClearPopup: popup = Instantiate(stageClearPopupPrefab); break;
            case PopupType.ShowAdPopup: popup = Instantiate(showAdPopupPrefab); break;
            case PopupType.CollectPopup: popup = Instantiate(collectPopupPrefab); break;
            case PopupType.CreditPopup: popup = Instantiate(creditPopupPrefab); break;
            case PopupType.CollectDetailPopup: popup = Instantiate(collectDetailPopupPrefab); break;
            case PopupType.CoinAdPopup: popup = Instantiate(coinAdPopupPrefab); break;
            case PopupType.KoreanTuto: popup = Instantiate(koreanTutoPrefab); break;
            case PopupType.SettingTuto: popup = Instantiate(settingTutoPrefab); break;
        }
        // worldPositionStays false keeps the prefab's local values, then the local position is
        // divided by 100, e.g. (0, 200) becomes (0, 2). A type missing from the switch leaves
        // popup null and this line throws.
        popup.transform.SetParent(popupRoot,false);
        popup.transform.localScale = Vector2.one;
        Vector2 pos = popup.transform.localPosition; //안드로이드와 iOS 해상도 차 고려
        popup.transform.localPosition = pos / 100f ; 
        // PreInit and SetTexts run once per creation; later language changes reuse SetTexts
        // through ChangeTextByLangauge.
        popup.PreInit();
        popup.SetTexts();
        return popup;
    }

    void InitDimming(){
        // The dimming is the root's first child, so every popup, added after it or raised with
        // SetAsLastSibling, draws above it; it starts hidden.
        dimming = Instantiate(dimmingImgPrefab, popupRoot);
        dimming.transform.SetAsFirstSibling();
        dimming.transform.localScale = Vector2.one;
        dimming.rectTransform.localPosition = Vector2.zero;
        dimming.rectTransform.sizeDelta = Vector2.zero;
        // Clicking the dimmed area closes the top popup.
        dimming.GetComponent<Button>().onClick.AddListener(OnPressedDimming);
        SetDimmingImage(false, 0f);
    }

    void SetDimmingImage(bool isEnable, float duration = 0.15f){
        dimming.gameObject.SetActive(isEnable);

        // StopAllCoroutines halts any running fade before a new one starts or the dimming hides,
        // and it stops every coroutine on this component, not only Fading.
        StopAllCoroutines();
        
        if(isEnable){
            // Fades from transparent to 70% black over duration, 0.15 seconds by default.
            StartCoroutine(Fading(Color.clear, new Color(0,0,0,0.7f), duration)); //팝업용 - 0.7f
        }
    }

    IEnumerator Fading(Color startColor, Color endColor, float time){
        float currTime = 0;
        // currTime / time can pass 1 on the last frame, but Color.Lerp clamps it, so the fade ends
        // exactly at endColor; with time 0 the loop does not run and the color is left unchanged.
        while(currTime < time){
            currTime += Time.deltaTime;
            dimming.color = Color.Lerp(startColor, endColor, currTime / time);
            yield return null;
        }
    }


    public void ShowPopup(PopupType popupType){
        // A type not created for this scene logs an error, and nothing is shown or pushed.
        if(!IsInPopupDic(popupType)){
            Debug.LogError(popupType + " is Not Initialize!!");
            return;
        }
        SetDimmingImage(true);

        if(popupType == PopupType.KoreanTuto){
            Singleton<PlayerPrefsManager>.Instance.SetCanKoreanSpecialTuto(true);
        }

        // Moving to the last sibling puts this popup above the dimming and any popup already open.
        popupDic[popupType].transform.SetAsLastSibling();
        popupDic[popupType].ShowPopup();
        popupStack.Push(popupType);
    }

    public void ShowLackCoinPopup(){
        // Returns silently when the scene has no shop.
        if(!IsInPopupDic(PopupType.ShopPopup)) return;

        SetDimmingImage(true);
        popupDic[PopupType.ShopPopup].transform.SetAsLastSibling();
        popupDic[PopupType.ShopPopup].GetComponent<ShopPopup>().ShowLackCoinPopup();
        popupStack.Push(PopupType.ShopPopup);
    }

    public void ShowTutorialPopup(int startIdx){
        if(!IsInPopupDic(PopupType.TutorialPopup)) return;

        SetDimmingImage(true);
        popupDic[PopupType.TutorialPopup].transform.SetAsLastSibling();
        popupDic[PopupType.TutorialPopup].GetComponent<TutorialPopup>().ShowTutorialPopup(startIdx);
        popupStack.Push(PopupType.TutorialPopup);
    }

    public void ShowCollectDonePopup(int categoryIdx, SolvingArea solving){
        if(!IsInPopupDic(PopupType.CollectDetailPopup)) return;

        // categoryIdx must be valid in both the saved collection and the current list. With 3 of
        // 10, "3" gets #3A3A3A and "/10" gets #FFA912; with 10 of 10 the whole "10/10" gets
        // #FFA912.
        int currCnt = Singleton<PlayerPrefsManager>.Instance.GetCollecting()[categoryIdx].elementList.Count;
        int totalCnt = Singleton<CollectingManager>.Instance.currCollectList[categoryIdx].elementList.Count;
        string progress = (currCnt >= totalCnt) ? "<color=#FFA912FF>" + currCnt+"/"+totalCnt + "</color>" 
        :"<color=#3A3A3AFF>" + currCnt + "</color>"+"<color=#FFA912FF>" + "/"+totalCnt + "</color>";

        SetDimmingImage(true);
        popupDic[PopupType.CollectDetailPopup].transform.SetAsLastSibling();
        popupDic[PopupType.CollectDetailPopup].GetComponent<CollectDetailPopup>().ShowCollectDetailPouup(categoryIdx, null, totalCnt, progress, Singleton<CollectingManager>.Instance.GetAllWordByIdx(categoryIdx), true, solving);
        popupStack.Push(PopupType.CollectDetailPopup);
    }

    public void ShowTutorial(PopupType tutoType){
    }

    public void PopHidePopup(){
        // An empty stack only logs.
        if(popupStack.Count == 0) {
            Debug.Log("Popup Stack count is 0");
            return;
        }
        
        var nowPopup = popupStack.Pop();
        popupDic[nowPopup].HidePopup();

        // The dimming goes off only when the last popup closes, so it stays beneath popups still
        // open.
        if(popupStack.Count == 0){
            SetDimmingImage(false, 0f);
        }
    }

    bool IsInPopupDic(PopupType checkType){
        // Linear scan of the keys, giving the same result as ContainsKey.
        foreach(KeyValuePair<PopupType, BasePopup> pair in popupDic){
            if(checkType == pair.Key) return true;
        }
        return false;
    }
    public void SetLastSiblingPopupRoot(){ //Purchase Successed
        // Moves the popup root back to the top of its parent so popups draw above siblings added
        // after InitPopups.
        popupRoot.SetAsLastSibling();
    }

    //event
    public void OnPressedDimming(){
        PopHidePopup();
    }
}
