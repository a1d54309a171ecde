/*
 * Plays background music and one-shot effects through two AudioSources, kept across scene loads as
 * one instance. Awake destroys duplicates and, for the kept instance, builds the effect lookup,
 * the delay queue and the BGM clip, which the other methods rely on. A sound flag, read by
 * ApplySetting from PlayerPrefsManager, gates playing, pausing and resuming, while StopBGM and
 * SetSoundPower act regardless.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioSource bgmSource;
    [SerializeField] private AudioSource effSource;

    [SerializeField] private AudioClip bgm;
    [SerializeField] private AudioClip touchEff;
    [SerializeField] private AudioClip cardTouchEff;
    [SerializeField] private AudioClip cardAnswerEff;
    [SerializeField] private AudioClip collectingEff;
    [SerializeField] private AudioClip resultEff;
    [SerializeField] private AudioClip coinEff;
    [SerializeField] private AudioClip unlockEff;

    private Dictionary<EffectSound, AudioClip> effectDic;
    private Queue<EffectSound> delayEffQueue;

    private bool isSoundOn;

    void Awake()
    {
        // Instance returns the first SoundManager found or a new one, so any copy that is not that
        // object removes its GameObject.
        if (Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            InitSources();
            delayEffQueue = new Queue<EffectSound>();
            bgmSource.clip = bgm;
            isSoundOn = true;
        }
    }

    /// <summary>
    /// An EffectSound with no entry here makes PlayEffect throw KeyNotFoundException.
    /// </summary>
    private void InitSources()
    {
        effectDic = new Dictionary<EffectSound, AudioClip>();
        effectDic.Add(EffectSound.Touch, touchEff);
        effectDic.Add(EffectSound.CardTouch, cardTouchEff);
        effectDic.Add(EffectSound.CardAnswer, cardAnswerEff);
        effectDic.Add(EffectSound.Collecting, collectingEff);
        effectDic.Add(EffectSound.Result, resultEff);
        effectDic.Add(EffectSound.Coin, coinEff);
        effectDic.Add(EffectSound.Unlock, unlockEff);
    }

    public void PlayEffect(EffectSound effSound, float delay = 0.0f)
    {
        if (isSoundOn)
        {
            // Each Invoke dequeues the oldest entry, so sounds play in request order: A at 2 s
            // then B at 0.5 s plays A at 0.5 s and B at 2 s. The sound flag is checked at request
            // time only.
            if (delay == 0.0f)
            {
                effSource.PlayOneShot(effectDic[effSound]);
            }
            else
            {
                delayEffQueue.Enqueue(effSound);
                Invoke("DelayPlayEffect", delay);
            }
        }
    }

    private void DelayPlayEffect()
    {
        EffectSound effSound = delayEffQueue.Dequeue();
        effSource.PlayOneShot(effectDic[effSound]);
    }

    public void PlayBGM()
    {
        if (isSoundOn)
        {
            if (!bgmSource.isPlaying)
            {
                bgmSource.Play();
            }
        }
    }

    public void PauseBGM()
    {
        if (isSoundOn)
        {
            bgmSource.Pause();
        }
    }

    public void SetSoundPower(float val)
    {
        // Values above 1 are taken as percentages, so 80 becomes 0.8, while 0.5 and 1 are used as
        // they are; only the BGM volume changes.
        if(val > 1)
        {
            val = val / 100;
        }
        bgmSource.volume = val;
    }

    public void ResumeBGM()
    {
        if (isSoundOn)
        {
            bgmSource.UnPause();
        }
    }

    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void ApplySetting()
    {
        // Turning sound off stops the BGM, so a later PlayBGM starts the clip from the beginning.
        isSoundOn = PlayerPrefsManager.Instance.GetSoundSetting();
        if (isSoundOn)
        {
            PlayBGM();
        }
        else
        {
            StopBGM();
        }
    }
}
