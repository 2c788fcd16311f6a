/*
 * Shows the purchasing panel by activating its content and fading the background in, and hides it
 * by fading out, then deactivating the content once the fade duration has passed.
 */
using UnityEngine;

public class Purchasing : MonoBehaviour {

    public static Purchasing instance;
    public TweenAlpha background;
    public GameObject content;

    private void Awake() {
        instance = this;
    }

    public void OnClosePurchasing() {
        background.PlayReverse();
        Invoke("DisablePurchasing", background.duration);
    }

    public void ShowPurchasing() {
        NGUITools.SetActive(content, true);
        background.enabled = true;
        background.PlayForward();
    }

    public void DisablePurchasing() {
        NGUITools.SetActive(content, false);
    }
}
