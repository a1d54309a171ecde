/*
 * Plays the word-collected effect at a given spot. StartCollectEffect tints and resets the images
 * and sizes a horizontal outline to the word. It then starts a delayed coroutine that tweens the
 * outline open, plays a sound and an animation, and pulses the given ExampleBlocks.
 * OnShakeCollectIcon plays the icon animation and hides the outline, and ReleaseCollectEffect puts
 * the icon, star and outline back to their resting transforms.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CollectEffect : MonoBehaviour
{
    [SerializeField] RectTransform outLineImgTrs;
    [SerializeField] Animator collectAni;
    [SerializeField] Animator collectIconAni;
    [SerializeField] Image[] colorImg;

    [SerializeField] Image outLine;
    [SerializeField] Transform starOutline;
    [SerializeField] Transform starTrs;


    Vector2 outLineSize;
    ExampleBlock[] scaleBlocks;

    public void StartCollectEffect(Vector2 onPos, int wordSize, float scaler, ExampleBlock[] scaleBlocks)
    {
        for (int i = 0; i < colorImg.Length; i++)
        {
            colorImg[i].color = GameColor.GetCurrTheme().collecting;
            colorImg[i].transform.localScale = Vector2.zero;
        }


        this.transform.localPosition = onPos;
        outLineImgTrs.gameObject.SetActive(true);
        outLineImgTrs.localScale = new Vector2(0f, 1f);
        // The width is one 100-unit end plus a 65 + 7 step for each extra letter, all scaled:
        // wordSize 3 at scaler 1 gives 100 + 2 * 72 = 244.
        outLineImgTrs.sizeDelta = new Vector2(
            100f * scaler + (wordSize - 1) * (65f * scaler + 7f * scaler),
            100f * scaler);

        this.scaleBlocks = scaleBlocks;

        // The animator stays disabled until EffectRoutine re-enables it after the delay.
        collectAni.enabled = false;

        // Stopping first means a repeated call restarts the 0.4 second wait instead of running two
        // routines at once.
        StopAllCoroutines();
        StartCoroutine(EffectRoutine());
        
    }

    public void ReleaseCollectEffect()
    {
        collectIconAni.transform.localScale = Vector3.one;
        collectIconAni.transform.localPosition = new Vector2(270f, 0f);
        starOutline.localScale = Vector3.zero;
        starTrs.localPosition = Vector2.zero;
        starTrs.localScale = Vector2.zero;
        outLine.color = Color.white;
        outLine.transform.localScale = Vector2.zero;
        outLine.gameObject.SetActive(false);
    }

    IEnumerator EffectRoutine()
    {
        yield return new WaitForSeconds(0.4f);
        outLineImgTrs.DOScaleX(1f, 0.3f);
        SoundManager.Instance.PlayEffect(EffectSound.Collecting);
        collectAni.enabled = true;
        collectAni.Play("CollectEffect", 0, 0f);
        for(int i = 0; i < scaleBlocks.Length; i++)
        {
            scaleBlocks[i].OnScaleUpAndDown();
        }
    }

    public void OnShakeCollectIcon()
    {
        collectIconAni.Play("CollectIcon");
        outLineImgTrs.gameObject.SetActive(false);
    }
}
