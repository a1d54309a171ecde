/*
 * Shows queued toast messages one at a time through a single Toast instance, kept across scenes as
 * one instance. InitToastMgr must run once a scene with a Canvas is loaded, before PushMessage.
 * PushMessage drops keys equal to the one showing or already waiting, and starts the display
 * coroutine when idle. The coroutine shows each key, waits viewTime, hides it, waits
 * toastWaitInterval, and clears its handle when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToastManager : Singleton<ToastManager> {
    [SerializeField] private Toast toastPrefab;
    [SerializeField] private float viewTime;
    [SerializeField] private float toastWaitInterval;

    private Transform toastParent;
    private Toast currToast;

    private Queue<string> messagekeyQueue;
    private Coroutine toastRoutine;

    private string currKey = string.Empty;

    public void Awake() {
        if(Instance != this) {
            Destroy(this.gameObject);
        } else {
            DontDestroyOnLoad(gameObject);
            messagekeyQueue = new Queue<string>();
            toastRoutine = null;
        }
    }

    public void InitToastMgr() {
        // Stopping the coroutines and clearing toastRoutine lets the next PushMessage start a
        // fresh loop for the new toast.
        StopAllCoroutines();
        toastRoutine = null;
        toastParent = GameObject.Find("Canvas").transform;
        currToast = Instantiate(toastPrefab, toastParent);
        currToast.InitToast();
    }

    public void ResetMessageQueue() {
        StopAllCoroutines();
        toastRoutine = null;
        currKey = string.Empty;
        currToast.StopAllCoroutines();
        currToast.HideToast();
        messagekeyQueue.Clear();
    }
    
    private IEnumerator ToastRoutine() {
        while(messagekeyQueue.Count > 0) {
            currKey = messagekeyQueue.Dequeue();
            yield return currToast.ShowToastByKey(currKey);
            yield return new WaitForSeconds(viewTime);
            // A destroyed toast compares equal to null, so the hide and the interval are skipped
            // and currKey keeps the shown key.
            if(currToast != null) {
                currToast.HideToast();
                yield return new WaitForSeconds(toastWaitInterval);
                currKey = string.Empty;
            }
        }
        toastRoutine = null;
    }

    public void PushMessage(string key) {
        if(currToast == null) {
            Debug.LogError("Please INIT TOAST MGR");
            return;
        }

        if(currKey == key) {
            return;
        }

        string[] messageArray = messagekeyQueue.ToArray();
        for(int i = 0; i < messageArray.Length; ++i) {
            if(messageArray[i] == key) {
                return;
            }
        }

        messagekeyQueue.Enqueue(key);

        if(toastRoutine == null) {
            toastRoutine = StartCoroutine(ToastRoutine());
        }
    }
}
