/*
 * Shows and hides the restore-purchases panel, setting the game state to RestoringPurchases while
 * it is open and back to Options once the background fade delay ends and the content is
 * deactivated.
 */
using UnityEngine;

public class RestorePurchasesController : MonoBehaviour {
    public static RestorePurchasesController instance;
    public TweenAlpha background;
    public GameObject content;

    private void Awake() {
        instance = this;
    }

    public void OnCloseRestorePurchases() {
        background.PlayReverse();
        Invoke("DisableRestorePurchases", background.duration);
    }

    public void ShowRestorePurchases() {
        GameController.instance.gState = GameController.GameState.RestoringPurchases;
        NGUITools.SetActive(content, true);
        background.enabled = true;
        background.PlayForward();
    }

    public void DisableRestorePurchases() {
        NGUITools.SetActive(content, false);
        GameController.instance.gState = GameController.GameState.Options;
    }
}
