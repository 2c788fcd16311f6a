/*
 * Plays one music clip at a time on an AudioSource kept across scenes and fades it with a volume
 * tween. Game start picks the gameplay clip or the boss intro clip by game mode. Each StartClip
 * restarts its clip from zero and fades in over 2 seconds, while OnFinishGame fades out over 1
 * second and stops playback once that time has passed.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour 
{
    public static MusicManager instance;
    public TweenVolume mTween;
    public AudioSource musicSource;
    public AudioClip gameplayMusic;
    public AudioClip bombBossMusic;
    public AudioClip bossStartLoop;

	// Use this for initialization
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        musicSource = GetComponent<AudioSource>();
    }

    public void OnStartGame()
    {
        if (VariablesGlobales.selectedGameMode != GameMode.BossChallenge)
        {
            StartClip(gameplayMusic);
        }
        else
        {
            OnStartBossGame();
        }
    }

    public void StartClip(AudioClip clip)
    {
        // A stop still pending from OnFinishGame would cut the new clip.
        CancelInvoke("OnStopMusic");
        musicSource.clip = clip;
        musicSource.time = 0;
        musicSource.Play();
        // Duration is set again here because OnFinishGame leaves it at 1.
        mTween.duration = 2;
        mTween.ResetToBeginning();
        mTween.enabled = true;
        mTween.PlayForward();   
    }

    public void OnStartBossGame()
    {
        StartClip(bossStartLoop);
    }

    public void OnBossBattleStart()
    {
        StartClip(bombBossMusic);
    }

    public void OnFinishGame()
    {
        mTween.duration = 1;
        mTween.PlayReverse();
        Invoke("OnStopMusic", mTween.duration);
    }

    public void OnStopMusic()
    {
        musicSource.Stop();
    }

}
