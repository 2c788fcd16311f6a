/*
 * Runs the reward sequence after a challenge. OnFinishChallenge records whether it was a boss or
 * epic challenge, celebrates, and schedules ShowWindow, which drops the chest and then offers the
 * open option. OnOpenReward plays the chest opening and starts RewardRoutine, which grants either
 * a random locked skin part or 500 coins. OnContinue stops the spinning reward, hides the reward
 * UI, tells the map about epic completions and then closes through CloseWindow into
 * ShareController. SelectSkin and OnContinue rely on lastSkinReward and selectSkinButtonEnabled,
 * which RewardRoutine sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ChallengesController : MonoBehaviour 
{
    public enum ChallengeType
    {
        EpicChallenge,
        BossChallenge
    }

    public static ChallengesController instance;

    public GameObject content;

    public OptionButtonWidget options;

    public GameObject chest;

    public MeshRenderer rewardMesh;

    public TweenScale rewardBackgroundScale;
    public TweenAlpha rewardBackgroundAlpha;

    public GameObject skinRewardParent;
    public Transform openRewardPosition;

    public GameObject openButton;

    public UILabel coinReward;

    public TweenTransform selectSkinWidget;

    public bool windowEnabled;

    public GameObject clickToContinueLabel;

    public ChallengeType challengeType;

    private bool selectSkinButtonEnabled;

    [HideInInspector]
    public RobotSkinPart lastSkinReward;

    public int useMachinePrice = 200;

    void Awake()
    {
        instance = this;
    }

    public void OnFinishChallenge()
    {
        if (VariablesGlobales.selectedGameMode != GameMode.BossChallenge)
        {
            challengeType = ChallengeType.EpicChallenge;
            // Only the epic branch clears the free challenge preference; boss completions leave it
            // as it is.
            PlayerPrefs.SetInt("FreeChallengeEnabled", 0);

            windowEnabled = true;

            AudioManager.instance.PlayClip("UI", "challengeCompleted");

            // The photo is taken 0.4 s after completion, so it comes before the window appears at
            // 1.5 s.
            Invoke("ShowWindow", 1.5f);

            OnCompleteChallengeCelebration();

            PhotoCamera.instance.Invoke("TakePhoto", 0.4f);
        }
        else
        {
            challengeType = ChallengeType.BossChallenge;

            windowEnabled = true;

            AudioManager.instance.PlayClip("UI", "challengeCompleted");

            Invoke("ShowWindow", 1.5f);

            OnCompleteChallengeCelebration();

            PhotoCamera.instance.Invoke("TakePhoto", 0.4f);
        }
    }

    public void ShowWindow()
    {
        openRewardPosition.GetComponent<Collider>().enabled = true;

        NGUITools.SetActive(content, true);

        Animation chestAnim = chest.GetComponent<Animation>();
        // Rewinding Fall to time 0 and sampling it puts the chest in its start pose, so a second
        // challenge replays the fall from the top.
        chestAnim["Fall"].time = 0;
        chestAnim.Sample();
        chestAnim["Fall"].enabled = false;
        chestAnim.Play("Fall");

        // The open option appears only once the fall clip has run its full length.
        Invoke("ShowOpenButton", chestAnim["Fall"].length);
    }

    public void ShowOpenButton ()
    {
        options.ShowWidget();
    }

    public void CloseWindow()
    {
        windowEnabled = false;

        NGUITools.SetActive(content, false);

        ShareController.instance.OnFinishChallenge();
    }

    public void OnOpenReward()
    {
        // Turning the collider off stops the chest from being opened again while the reward
        // routine runs.
        openRewardPosition.GetComponent<Collider>().enabled = false;

        options.CloseWidget();

        NGUITools.SetActive(openButton, false);

        chest.GetComponent<Animation>().Play("Open");

        // Started by name; ShowWindow turns the collider back on for the next challenge.
        StartCoroutine("RewardRoutine");
    }

    public IEnumerator RewardRoutine()
    {
        AudioManager.instance.PlayClip("UI", "chestSound");

        // The explosion is timed to land half a second before the Open clip ends.
        yield return new WaitForSeconds(chest.GetComponent<Animation>()["Open"].length - 0.5f);

        // Spawns 2 units toward negative Z and 0.1 up from the open position.
        PoolManager.Spawn("ColoredExplosion", openRewardPosition.position - Vector3.forward * 2 + Vector3.up * 0.1f);

        yield return new WaitForSeconds(0.2f);

        NGUITools.SetActive(rewardBackgroundScale.gameObject, true);
        
        rewardBackgroundScale.enabled = true;
        rewardBackgroundScale.PlayForward();

        rewardBackgroundAlpha.enabled = true;
        rewardBackgroundAlpha.PlayForward();

        AudioManager.instance.PlayClip("UI", "openChest");

        // Epic challenges always give a part; boss challenges give one when Random.value > 0.5,
        // otherwise 500 coins. With every part unlocked the reward is 500 coins too.
        if ((challengeType == ChallengeType.EpicChallenge || 
            (challengeType == ChallengeType.BossChallenge && Random.value > 0.5f)) &&
            MarketContentController.instance.heads.Concat(MarketContentController.instance.bodies).Concat(MarketContentController.instance.legs).Any(skin => !skin.unlocked))
        {
            List<RobotSkinPart> notUnlockedSkins = new List<RobotSkinPart>();

            // Locked IAP-priced parts form the first pool, so they are preferred. Only when none
            // are left does the fallback below take any locked part.
            notUnlockedSkins.AddRange(MarketContentController.instance.heads.Where(skin => !skin.unlocked && skin.priceType == PriceType.IAP).ToList());
            notUnlockedSkins.AddRange(MarketContentController.instance.bodies.Where(skin => !skin.unlocked && skin.priceType == PriceType.IAP).ToList());
            notUnlockedSkins.AddRange(MarketContentController.instance.legs.Where(skin => !skin.unlocked && skin.priceType == PriceType.IAP).ToList());

            if (notUnlockedSkins.Count == 0)
            {
                notUnlockedSkins.Clear();
                notUnlockedSkins.AddRange(MarketContentController.instance.heads.Where(skin => !skin.unlocked).ToList());
                notUnlockedSkins.AddRange(MarketContentController.instance.bodies.Where(skin => !skin.unlocked).ToList());
                notUnlockedSkins.AddRange(MarketContentController.instance.legs.Where(skin => !skin.unlocked).ToList());
            }

            // Not reached: the branch is taken only while a part is locked.
            if (notUnlockedSkins.Count == 0)
            {
                Debug.LogWarning("TIENES TODAS LAS PIEZAS!!");
                yield break;
            }

            // Random.Range with int arguments excludes the upper bound. With 3 candidates it picks
            // index 0, 1 or 2 with equal chance.
            lastSkinReward = notUnlockedSkins[Random.Range(0, notUnlockedSkins.Count)];
            rewardMesh.GetComponent<MeshFilter>().mesh = lastSkinReward.skinMesh;
            rewardMesh.GetComponent<MeshRenderer>().material = lastSkinReward.normalMaterial;

            skinRewardParent.gameObject.SetActive(true);
            skinRewardParent.GetComponent<Animation>().Play();

            // Analytics, the spin and the continue label wait until the reveal animation has
            // finished.
            yield return new WaitForSeconds(skinRewardParent.GetComponent<Animation>().clip.length);

            // ANALITICA SKIN REWARD
            UnityEngine.Analytics.Analytics.CustomEvent("ChallengeReward", new Dictionary<string, object>
            {
                { "Skin Type", lastSkinReward.type },
                { "Skin ID", lastSkinReward.id }
            });

            // It is started by string name so that OnContinue can stop it with StopCoroutine of
            // the same name.
            StartCoroutine("LocalRotationMesh");

            NGUITools.SetActive(clickToContinueLabel, true);

            // The unlock is set before SaveProgress so the saved progress includes the new part;
            // the market is told afterwards.
            lastSkinReward.unlocked = true;
            SocialServices.GameManager.instance.SaveProgress();
            MarketController.instance.OnUnlockSkin();

            // GOOGLE SYNC INVITATION
            if (!PlayerPrefs.HasKey("googleSyncInvitation"))
            {
                PlayerPrefs.SetInt("googleSyncInvitation", 1);
                GoogleSyncController.instance.MaySync();
            }

            // The select button is offered only when the part isn't already equipped. The flag
            // tells OnContinue to retract it.
            if (!RobotCreator.instance.IsSkinSelected(lastSkinReward))
            {
                selectSkinButtonEnabled = true;
                selectSkinWidget.PlayForward();
            }
        }
        else
        {
            PoolManager.Spawn("CurrencyEffect", openRewardPosition.position - Vector3.forward * 2 + Vector3.up * 0.1f);

            AudioManager.instance.PlayClip("UI", "reward_currency");

            int coinCount = 500;
            coinReward.text = coinCount.ToString();
            NGUITools.SetActive(coinReward.gameObject, true);
            // Resetting the tweens before playing them makes each coin reward animate from the
            // start.
            coinReward.GetComponent<TweenAlpha>().ResetToBeginning();
            coinReward.GetComponent<TweenScale>().ResetToBeginning();
            coinReward.GetComponent<TweenAlpha>().PlayForward();
            coinReward.GetComponent<TweenScale>().PlayForward();

            yield return new WaitForSeconds(0.25f);

            // The coins are credited 0.25 s after the label appears.
            VirtualCurrency.instance.OnAddCurrency(coinCount);
        }
    }

    public IEnumerator LocalRotationMesh()
    {
        while (true)
        {
            // The mesh turns 30 degrees per second about its own Y axis until OnContinue stops the
            // coroutine.
            rewardMesh.transform.Rotate(new Vector3(0, 30 * Time.deltaTime, 0), Space.Self);

            yield return null;
        }
    }

    public void SelectSkin()
    {
        selectSkinButtonEnabled = false;
        RobotCreator.instance.SelectSkin(lastSkinReward);
        selectSkinWidget.PlayReverse();
    }

    public void OnContinue()
    {
        // The widget is retracted only when RewardRoutine showed it and SelectSkin hasn't already
        // reversed it.
        if (selectSkinButtonEnabled)
        {
            selectSkinWidget.PlayReverse();
        }
        selectSkinButtonEnabled = false;

        StopCoroutine("LocalRotationMesh");

        NGUITools.SetActive(rewardBackgroundScale.gameObject, false);
        skinRewardParent.gameObject.SetActive(false);

        NGUITools.SetActive(clickToContinueLabel, false);

        // Only epic challenges advance the map; boss completions skip that step.
        if (challengeType == ChallengeType.EpicChallenge)
        {
            MapController.instance.OnChallengeCompleted();
        }

        CloseWindow();
    }

    public void OnCompleteChallengeCelebration()
    {
        // The effect spawns 2 units above the robot's current position.
        PoolManager.Spawn("CompleteChallengeEffect", RobotController.instance.transform.position + Vector3.up * 2);

        AudioManager.instance.PlayClip("UI", "fireworks");
    }
}
