/*
 * Runs the options screen: sound, music, shadow, language and reminder toggles, plus sign-in
 * buttons. Awake loads each setting from PlayerPrefs into VariablesGlobales, and Start applies
 * them. Each sound, music or shadow toggle flips its global and calls its Update method, which
 * saves it, swaps the sprites and applies it. ShowOptions remembers the game state, switches to
 * Options and opens the window after a transition; HideOptions restores that state and brings back
 * the buttons ShowOptions hid. Reminder subscription is toggled through OneSignal and read back
 * through its id callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a Localization language key with the sprite shown for it; idioma indexes this list in
/// order.
/// </summary>
[System.Serializable]
public class MyLanguage
{
    public string language;
    public string spriteName;
}

public class OptionsController : MonoBehaviour 
{
    public static OptionsController instance;

    public GameObject window;

    public GameObject enabledSoundSprite;
    public GameObject disabledSoundSprite;

    public GameObject enabledMusicSprite;
    public GameObject disabledMusicSprite;

    public GameObject enabledShadowsSprite;
    public GameObject disabledShadowsSprite;

    public GameObject restorePurchasesButton;

    public GameObject disabledReminderSprite;
    public GameObject enabledReminderSprite;

    public List<MyLanguage> languages;
    public UISprite languageSprite;

    public OptionButtonWidget options;

    /// <summary>
    /// Saved by ShowOptions and restored by HideOptions; UpdateLanguage also reads it to refresh
    /// the finish screen.
    /// </summary>
    public GameController.GameState lastState;

    public GameObject sign_in_button;
    public GameObject sign_out_button;

    void Awake()
    {
        instance = this;
        // Default 1 turns sound, music and shadows on for a fresh install; language and control
        // type default to index 0.
        VariablesGlobales.musicEnabled = PlayerPrefs.GetInt("musicEnabled", 1) == 1 ? true:false;
        VariablesGlobales.soundEnabled = PlayerPrefs.GetInt("soundEnabled", 1) == 1 ? true : false;
        VariablesGlobales.shadowsEnabled = PlayerPrefs.GetInt("shadowsEnabled", 1) == 1 ? true : false;
        VariablesGlobales.idioma = PlayerPrefs.GetInt("idioma", 0);
        VariablesGlobales.controlType = PlayerPrefs.GetInt("controlType", 0);
    }

    void Start()
    {
        // These calls also write the just-loaded values back to PlayerPrefs, since each Update
        // method saves first.
        UpdateLanguage();
        UpdateMusicState();
        UpdateSoundState();
        UpdateShadowsState();
        NGUITools.SetActive(restorePurchasesButton, false);

        // The reminder sprites stay unset until OneSignal answers through IdsAvailable.
        CheckPushNotificationRegistered();
    }

    public void UpdateSignStatus()
    {
        bool signed = SocialServices.GameManager.instance.Authenticated;
        NGUITools.SetActive(sign_in_button, !signed);
        NGUITools.SetActive(sign_out_button, signed);
    }

    public void ChangeShadowsState()
    {
        VariablesGlobales.shadowsEnabled = !VariablesGlobales.shadowsEnabled;
        UpdateShadowsState();
    }

    void UpdateShadowsState()
    {
        //Save in the file the new shadows state
        PlayerPrefs.SetInt("shadowsEnabled", VariablesGlobales.shadowsEnabled ? 1 : 0);

        //Activation of the good sprite
        NGUITools.SetActive(disabledShadowsSprite, !VariablesGlobales.shadowsEnabled);
        NGUITools.SetActive(enabledShadowsSprite, VariablesGlobales.shadowsEnabled);

        LightsController.instance.SetShadows(VariablesGlobales.shadowsEnabled);
    }
    
    public void ChangeMusicState()
    {
        VariablesGlobales.musicEnabled = !VariablesGlobales.musicEnabled;
        UpdateMusicState();
    }

    void UpdateMusicState()
    {
        //Save in the file the new music state
        PlayerPrefs.SetInt("musicEnabled", VariablesGlobales.musicEnabled ? 1:0);

        //Activation of the good sprite
        NGUITools.SetActive(disabledMusicSprite, !VariablesGlobales.musicEnabled);
        NGUITools.SetActive(enabledMusicSprite,  VariablesGlobales.musicEnabled);

        MusicManager.instance.musicSource.mute = !VariablesGlobales.musicEnabled;        
    }

    public void ChangeSoundState()
    {
        VariablesGlobales.soundEnabled = !VariablesGlobales.soundEnabled;
        UpdateSoundState();
    }
    
    void UpdateSoundState()
    {
        //Save in the file the new sound state
        PlayerPrefs.SetInt("soundEnabled", VariablesGlobales.soundEnabled ? 1 : 0);

        //Activation of the good sprite
        NGUITools.SetActive(disabledSoundSprite, !VariablesGlobales.soundEnabled);
        NGUITools.SetActive(enabledSoundSprite, VariablesGlobales.soundEnabled);

        AudioManager.instance.audioSource.mute = !VariablesGlobales.soundEnabled;
    }

    public void ShowOptions()
    {
        // Options open only from the waiting screen or a finished state; during play the call does
        // nothing.
        if(GameController.instance.onFinishedState || GameController.instance.gState == GameController.GameState.WaitingToStart)
        {
            // Saved before gState becomes Options so HideOptions can return to it.
            lastState = GameController.instance.gState;
            if(lastState == GameController.GameState.WaitingToStart)
            {            
                UnlockLevelsController.instance.ShowButton(false);
                HUDController.instance.ShowInventoryButton(false);
                EveryPlayController.instance.HideButton();
            }
            else if(lastState == GameController.GameState.Finished ||
                lastState == GameController.GameState.FinishedChallenge)
            {
                FinishController.instance.options.CloseWidget();
            }

            GameController.instance.gState = GameController.GameState.Options;
            StartCoroutine("ShowOptionsRoutine");
        }
    }

    /// <summary>
    /// The window turns on after 0.5 seconds, the first half of the transition, then the sign
    /// buttons are refreshed and the panel slides in.
    /// </summary>
    public IEnumerator ShowOptionsRoutine()
    {
        TransitionController.instance.StartTransition(0.5f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(window, true);

        UpdateSignStatus();
        options.ShowWidget();
    }

    /// <summary>
    /// The panel starts sliding out at once; the window is switched off after the 0.5 second first
    /// half of the transition.
    /// </summary>
    public IEnumerator HideOptionsRoutine()
    {
        options.CloseWidget();
        TransitionController.instance.StartTransition(0.5f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(window, false);
    }

    public void HideOptions()
    {
        // Calls outside the Options state are ignored, so a second HideOptions cannot restore a
        // stale lastState.
        if(GameController.instance.gState == GameController.GameState.Options)
        {
            GameController.instance.gState = lastState;
            StartCoroutine("HideOptionsRoutine");

            // gState was just set to lastState, so the first test checks a saved Finished state
            // and the second a saved FinishedChallenge.
            if(GameController.instance.gState == GameController.GameState.Finished || lastState == GameController.GameState.FinishedChallenge)
            {
                FinishController.instance.options.ShowWidget();
            }
            else if(GameController.instance.gState == GameController.GameState.WaitingToStart)
            {
                HUDController.instance.ShowInventoryButton(true);
                UnlockLevelsController.instance.ShowButton(true);
                EveryPlayController.instance.ShowRecordingButton();
            }
        }
    }

	public void ChangeLanguage()
    {
        // Cycles through the list: with three languages idioma goes 0, 1, 2, then wraps back to 0.
        VariablesGlobales.idioma++;
        if(VariablesGlobales.idioma > languages.Count - 1)
        {
            VariablesGlobales.idioma = 0;
        }
        PlayerPrefs.SetInt("idioma", VariablesGlobales.idioma);
        UpdateLanguage();
    }

    void UpdateLanguage()
    {
        // idioma loaded from PlayerPrefs is used directly as an index, so it must be below
        // languages.Count.
        Localization.language = languages[VariablesGlobales.idioma].language;
        languageSprite.spriteName = languages[VariablesGlobales.idioma].spriteName;

        // When options were opened from a finish screen, its widgets are redrawn in the new
        // language.
        if(lastState == GameController.GameState.Finished || lastState == GameController.GameState.FinishedChallenge)
            FinishController.instance.UpdateWidgets();
    }

    public void EnableTutorial()
    {
        //Activar el tutorial
        VariablesGlobales.tutorialEnabled = true;
        //Reinciar juego
        GameController.instance.OnRestartForTutorial();
    }

    #region Reminders
    /// <summary>
    /// The flip is based on the cached isSubscribed, and the sprites change only once the id
    /// callback reports the new push token state.
    /// </summary>
    public void ChangeSubscription()
    {
        //Cambiamos la subscripcion al revés
        if (VariablesGlobales.isSubscribed)
        {
            OneSignal.SetSubscription(false);
        }
        else
        {
            OneSignal.SetSubscription(true);
        }

        //Comprobamos el estado
        CheckPushNotificationRegistered();        
    }

    public void UpdateSubscriptionStatus()
    {
        NGUITools.SetActive(disabledReminderSprite, !VariablesGlobales.isSubscribed);
        NGUITools.SetActive(enabledReminderSprite, VariablesGlobales.isSubscribed);
    }

    public void CheckPushNotificationRegistered()
    {
        OneSignal.IdsAvailable(IdsAvailable);
    }

    /// <summary>
    /// An empty or null push token counts as unsubscribed; only a subscribed result stores the user
    /// id that PostNotification targets.
    /// </summary>
    void IdsAvailable(string userID, string pushToken)
    {
        //No está subscrito a las notificaciones
        if (string.IsNullOrEmpty(pushToken))
        {
            
            VariablesGlobales.isSubscribed = false;
        }
        //Si está suscrito a las notificaciones
        else
        {
            VariablesGlobales.isSubscribed = true;
            VariablesGlobales.userID = userID;
        }
        

        UpdateSubscriptionStatus();
    }
    #endregion
}
