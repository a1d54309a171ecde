/*
 * Persistent singleton that shows a native review alert built with PaperPlaneTools Alert, taking
 * its title, message and button labels from SmartLocalization. Its three buttons send feedback by
 * email, open the store page for the current platform, or close the alert without any callback.
 */
using UnityEngine;
using SmartLocalization;
using PaperPlaneTools;

public class NativeReviewManager : Singleton<NativeReviewManager>{
    /// <summary>
    /// Public, so Unity serializes it; it is the recipient of the feedback mail.
    /// </summary>
    public string email;

    void Awake(){
        // Any object other than the Singleton instance destroys itself; the instance survives
        // scene loads.
        if(Singleton<NativeReviewManager>.Instance != this){
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void ShowNativeReview(){
        new PaperPlaneTools.Alert(LanguageManager.Instance.GetTextValue("reviewTitle"), LanguageManager.Instance.GetTextValue("reviewDesc"))
        .SetNeutralButton(LanguageManager.Instance.GetTextValue("reviewFeedback"), SendEmail)
        .SetNegativeButton(LanguageManager.Instance.GetTextValue("reviewRate"), OpenMarketURL)
        .SetPositiveButton(LanguageManager.Instance.GetTextValue("reviewClose"))
        .Show();
    }

    void OpenMarketURL(){
        // Other platforms, including the editor, open nothing.
        if(Application.platform == RuntimePlatform.Android)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.RenveTo.WordTower");
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL("https://itunes.apple.com/us/app/word-tower-fun-word-puzzle/id1221235267");
    }

    void SendEmail(){
        string body = string.Empty;
        string subject = string.Empty;
        
        // Subject and body are empty, so the mail opens addressed to email with no preset text.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
