/*
 * Shows and animates the player's coin total. InitCoinArea builds the coin pool and reads the
 * saved total. AddCoinAndApply then tweens the label, flies pooled coin sprites to the coin icon
 * when coins are gained, and saves the new total. SetAsLastSibling lifts the area above the other
 * UI under the canvas, and ResetSibling puts it back at the index recorded during init, so init
 * must run before either of them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinArea : Singleton<CoinArea>
{
    [SerializeField] private Text coinText;
    [SerializeField] private Image coinShadow;
    [SerializeField] private Image coinPlus;

    [SerializeField] private Transform coinPrefab;
    [SerializeField] private Transform coinIconTrs;
    [SerializeField] private int coinCnt;
    [SerializeField] private Transform localParent;
    [SerializeField] private Transform canvas;
    [SerializeField] private AnimationCurve curveRoot;

    public int currCoin { get; private set; }
    ObjectPool<Transform> coinPool;
    private Vector2 coinFrom;

    private int mySiblingIdx;

    /// <summary>
    /// While true, OnPressedShopButton ignores presses; SetAsLastSibling sets it from its argument
    /// and ResetSibling clears it.
    /// </summary>
    private bool isShopPopupOn = false;

    public void InitCoinArea(int stageIdx)
    {
        coinPool = new ObjectPool<Transform>(coinPrefab, "coin", transform, coinCnt, coinCnt / 2);

        currCoin = Singleton<PlayerPrefsManager>.Instance.GetCoin();
        coinText.text = currCoin.ToString();

        isShopPopupOn = false;

        // Recorded so that ResetSibling can return the area to its original slot under
        // localParent.
        mySiblingIdx = transform.GetSiblingIndex();

        ChangeShadowColor(stageIdx);
    }

    public void UpdateCoinDataByCT()
    {
        currCoin = Singleton<PlayerPrefsManager>.Instance.GetCoin();
        coinText.text = currCoin.ToString();
        ChangeShadowColor(GlobalValue.currStageIdx);
    }

    public void ChangeShadowColor(int stageIdx)
    {
        coinShadow.color = GameColor.GetTheme(stageIdx).coinShadow;
        coinPlus.color = GameColor.GetTheme(stageIdx).buttons[0];
    }

    public void OnPressedShopButton()
    {
        if (!isShopPopupOn)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.ShopPopup);
        }
    }

    //{ProcCoin}코인 흐름 시작 부분 
    public void AddCoinAndApply(int add, Vector2 fromPos = default(Vector2),bool isResetSib = false, float soundDelay = 0f)
    {
        //{UpdateCoinText_DT}
        DOVirtual.Float(Singleton<PlayerPrefsManager>.Instance.GetCoin(), currCoin + add, 0.4f, delegate (float value)
        {
            coinText.text = ((int)value).ToString();       
        });

        // The text tween starts from the stored total, which is still the old value because
        // SetCoin runs only afterwards; e.g. stored 100 with add 60 counts from 100 to 160 over
        // 0.4 s. A zero or negative add still updates the label and the saved total, but it plays
        // no sound and flies no coins.
        if (add > 0)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Coin, delay : soundDelay);
            //{ProcCoin}코인 흐름 Formal
            StartCoroutine(MoveCoins(fromPos, isResetSib));
        }

        currCoin += add;
        Singleton<PlayerPrefsManager>.Instance.SetCoin(currCoin);
    }

    public void AddCoinAndApplyNoCoinMove(int add)    {
        //{UpdateCoinText_DT}
        DOVirtual.Float(Singleton<PlayerPrefsManager>.Instance.GetCoin(), currCoin + add, 0.4f, delegate (float value)
        {
            coinText.text = ((int)value).ToString();
        });

        currCoin += add;
        Singleton<PlayerPrefsManager>.Instance.SetCoin(currCoin);
    }


    //ANIM : 코인 한개한개 날아가는거 
    IEnumerator MoveCoins(Vector2 fromPos, bool isResetSib)
    {
        Vector3 endPos = coinIconTrs.position;

        for (var i = 0; i < coinCnt; i++)
        {
            // Each iteration takes one coin from the pool, so coinCnt coins start 0.08 s apart;
            // with coinCnt 10 the last one leaves at 0.72 s and, since each flight takes 0.9 s,
            // lands about 1.62 s after the call.
            Transform coin = coinPool.Pop(true);
            coin.localScale = Vector3.one;
            coin.position = fromPos;

            coin.DOMove(endPos, 0.9f).SetEase(Ease.OutCirc, 10f, 2f).OnComplete(() =>
            {
                MovedCoin(coin, isResetSib);
            });
            yield return new WaitForSeconds(0.08f);
        }
    }

    //{UpdateCoinText_co} ANIM
    
        IEnumerator UpdateCoinText_co(int startCoin, int endCoin)
    {
        float dur = 0.4f;
        float currTime = 0f;
        while (currTime < dur)
        {
            currTime += Time.deltaTime;
            coinText.text = ((int)EasingUtil.linear(startCoin, endCoin, currTime / dur)).ToString();
            yield return null;
        }
    }
    
    private void Test()
    {
        Debug.Log("HAHAHA");
    }

    private void MovedCoin(Transform coinTrs, bool isReset)
    {
        // Landed coins go back to the pool; with isReset the sibling reset runs once for each
        // landed coin, which is how ADManager's reward flow puts the area back after calling
        // SetAsLastSibling(false).
        coinPool.Push(coinTrs);
        
        if (isReset)
            ResetSibling();
    }

    private void UpdateCoinText(int val)
    {
        coinText.text = val.ToString();
    }

    public void SetAsLastSibling(bool showShopPopup = true)
    {
        // Reparenting under canvas and moving to the last sibling draws the area on top of the
        // canvas's other children.
        this.transform.SetParent(canvas);
        this.transform.SetAsLastSibling();

        isShopPopupOn = showShopPopup;
    }

    public void ResetSibling()
    {
        this.transform.SetParent(localParent);
        this.transform.SetSiblingIndex(mySiblingIdx);

        isShopPopupOn = false;
    }
}
