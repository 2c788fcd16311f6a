/*
 * Runs the rate prompt. OnFinishGame decides whether to show it, and ShowBigRateWidget fades in
 * the background and description, then staggers in the rate and later buttons. OnContinue reverses
 * these tweens, returns to the finish window and deactivates the content a second later. RateGame
 * saves the click so OnFinishGame stops offering the prompt.
 */
using UnityEngine;
using System.Collections;

public class RateController : MonoBehaviour {

    public static RateController instance;
    public TweenAlpha background;
    public TweenTransform rateButton;
    public TweenTransform laterButton;
    public TweenTransform descriptionWidget;
    public GameObject content;
    public OptionButtonWidget options;
    public bool rateEnabled;

    private void Awake() {
        instance = this;
    }

    public void OnContinue() {
        // Saving the real time starts the cooldown that OnFinishGame checks before offering the
        // prompt again.
        VariablesGlobales.lastRateAttemptTime = Time.realtimeSinceStartup;

        options.CloseWidget();
        background.PlayReverse();
        rateButton.PlayReverse();
        laterButton.PlayReverse();
        descriptionWidget.PlayReverse();
        FinishController.instance.BackToFinishWindow();
        rateEnabled = false;

        // The delay gives the reverse tweens time to play before the content is hidden.
        Invoke("DisableContent", 1f);
    }

    public void DisableContent() {
        NGUITools.SetActive(content, false);
    }

    public IEnumerator ShowBigRateWidget(bool firstTime) {            

        PlayerPrefs.SetInt("RateWindowAppears", PlayerPrefs.GetInt("RateWindowAppears", 0) + 1);
        OneSignal.SendTag("RateWindowAppears", PlayerPrefs.GetInt("RateWindowAppears", 0).ToString());
        rateEnabled = true;
        content.SetActive(true);
        // The background collider stays off until the fade-in has finished, so it takes no clicks
        // mid-fade.
        background.GetComponent<Collider>().enabled = false;
        background.enabled = true;
        background.PlayForward();

        descriptionWidget.enabled = true;
        descriptionWidget.PlayForward();

        yield return new WaitForSeconds(background.duration);

        background.GetComponent<Collider>().enabled = true;
        rateButton.enabled = true;
        rateButton.PlayForward();

        yield return new WaitForSeconds(1f);

        laterButton.enabled = true;
        laterButton.PlayForward();
    }

    public bool OnFinishGame() {
        // Example: with 2 plays, 600 seconds since the last attempt and no saved rate click, the
        // prompt shows; at 400 seconds it is skipped.
        if (VariablesGlobales.playsCount > 1 &&
            Time.realtimeSinceStartup - VariablesGlobales.lastRateAttemptTime > 500f &&
            PlayerPrefs.GetInt("ClickedToRate", 0) == 0)
        {
            StartCoroutine("ShowBigRateWidget", true);
            options.ShowWidget();
            return true;
        }

        return false;
    }

    public void ShowBigWidget() {
        FinishController.instance.OnCloseWidgets();
        StartCoroutine("ShowBigRateWidget", false);        
    }

    public void RateGame() {
        OneSignal.SendTag("ClickedRate", "true");
        PlayerPrefs.SetInt("ClickedToRate", 1);
        OnContinue();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.sybevel.crossyrobot");
    }
}
