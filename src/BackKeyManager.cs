/*
 * Routes the back (Escape) key: an open popup in PopupManager is closed first, otherwise the most
 * recently pushed IBackable handler is popped and run. It also hides the system navigation UI at
 * start and again whenever the app regains focus.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackKeyManager : Singleton<BackKeyManager>
{
    public Stack<IBackable> backStack;
    DisableSystemUI systemUI;

    void Awake()
    {
        if (Singleton<BackKeyManager>.Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            
            // Handlers are used once: each Escape press pops one entry, so a screen must push
            // again to keep handling back.
            backStack = new Stack<IBackable>();

            systemUI = new DisableSystemUI();
            systemUI.DisableNavUI();
        }
    }

    public void InitBackKeyMgr()
    {
        backStack.Clear();
    }

    public void PushStack(IBackable back)
    {
        backStack.Push(back);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Popups take priority; the back stack is left untouched while any popup is open.
            if(Singleton<PopupManager>.Instance.popupStack.Count > 0)
            {
                Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
                Singleton<PopupManager>.Instance.PopHidePopup();
                Debug.Log("POP HIDE POPUP by esc!");
                return;
            }

            if (backStack.Count > 0)
            {
                IBackable pop = backStack.Pop();
                pop.OnBack();
            }
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            systemUI.DisableNavUI();
            //Set Immersive UI mode again after focus return.
            systemUI.Run();
        }
    }
}
