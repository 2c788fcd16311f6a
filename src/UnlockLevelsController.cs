/*
 * Drives the level-unlock window: a grid of every normal world, an unlocked count, a slot-machine
 * style random unlock paid with collected floors, and unlocks by purchase. Start sets the floor
 * requirement for the next unlock, then builds one grid item per normal world.
 * ShowUnlockLevelsWindow and OnCloseUnlockLevelsWindow fade the window in and out.
 * OnUnlockRandomLevel starts RandomLevelSelection, which spins grey models of the locked worlds,
 * unlocks the one it stops on, spends the required floors and loads the next requirement.
 * lockedWorlds, gridItems and requiredFloorsToUnlockLevelCount are shared by these paths and
 * refreshed after each unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using System.Linq;

public class UnlockLevelsController : MonoBehaviour {

    public static UnlockLevelsController instance;

    /// <summary>
    /// Floors spent per random unlock; UpdateLevel overwrites it from floorCountToUnlockLevels.
    /// </summary>
    public int requiredFloorsToUnlockLevelCount = 10;
    public TweenAlpha background;
    public GameObject content;

    public OptionButtonWidget options;

    public UIGrid levelsGrid;
    public Transform randomLevelsGrid;
    /// <summary>
    /// The two reels RandomLevelSelection spins; during a spin each holds a world model as its
    /// first child.
    /// </summary>
    public List<GameObject> items;
    public List<UnlockLevelItem> gridItems;
    /// <summary>
    /// Reel stops: 0 is where a new model enters, 1 is the centre, 2 is where the outgoing model
    /// leaves.
    /// </summary>
    public List<Transform> positions;
    public GameObject unlockNewLevelButton;
    public UILabel floorsLeftToUnlockLevelLabel;

    /// <summary>
    /// Floor cost of each unlock, indexed by TerrainContentController.currentUnlockFloor.
    /// </summary>
    public List<int> floorCountToUnlockLevels;

    public TweenTransform unlockButtonTween;

    public UILabel counterLabel;
    public UILabel unlockedCountLabel;
    public const string skuPrefix = "com.sybevel.crossyrobot.";

    public TweenTransform buttonTween;

    /// <summary>
    /// Locked normal worlds, refreshed when the window opens and at the start of each spin;
    /// RandomLevelSelection indexes into it.
    /// </summary>
    public List<WorldType> lockedWorlds;

    void Awake() {
        instance = this;
    }

    void Start() {
        gridItems = new List<UnlockLevelItem>();
        UpdateLevel();
        CreateItems();
    }

    public void ShowButton(bool t) {
        if (t) {
            buttonTween.enabled = true;
            buttonTween.PlayForward();
        } else {           
            buttonTween.PlayReverse();
        }
    }

    public void UpdateLevel() {
        // Only reads the table while a normal world is still locked; once all are unlocked, the
        // last requirement stays.
        if (TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)) {
            requiredFloorsToUnlockLevelCount = floorCountToUnlockLevels[TerrainContentController.instance.currentUnlockFloor];
        }
    }

    public void CreateItems() {
        // Grid order follows the order of normal worlds in TerrainContentController.worlds, the
        // same order that OnCentered counts in.
        List<WorldType> worlds = TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal).ToList();

        int index = 0;
        foreach (WorldType world in worlds) {
            gridItems.Add(AddScrollItem(index, world));
            index++;
        }

        // Asks the NGUI grid to lay out its new children.
        levelsGrid.repositionNow = true;
    }

    public void RecycleItems() {
        foreach (UnlockLevelItem item in gridItems) {
            item.Recycle();
        }
    }

    public void UpdateItems() {
        foreach (UnlockLevelItem item in gridItems) {
            item.UpdateItem();
        }
    }

    public void OnCentered(UnlockLevelItem item) {
        // Turns the centred item into a 1-based position among normal worlds for the counter; the
        // third world shows 3/N.
        int selectedItemIndex = TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal).ToList().IndexOf(item.unlockWorld);
        UpdateCounterLabel(selectedItemIndex + 1);
    }

    public UnlockLevelItem AddRandomScrollItem(WorldType world) {

        GameObject go = PoolManager.Spawn("UnlockLevel_Item").gameObject;
        go.name = "UnlockLevel_RandomItem";
        go.transform.parent = randomLevelsGrid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        UnlockLevelItem item = go.GetComponent<UnlockLevelItem>();
        item.Init(world);

        return item;
    }

    public UnlockLevelItem AddScrollItem(int index,WorldType world) {

        GameObject go = PoolManager.Spawn("UnlockLevel_Item").gameObject;
        // Zero-pads to two digits, so index 3 gives "03_" plus the world enum name, and names sort
        // in creation order up to index 99.
        string f = index > 9 ? index.ToString() : ("0" + index.ToString());
        go.name = f + "_" + world.world.ToString();
        go.transform.parent = levelsGrid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        UnlockLevelItem item = go.GetComponent<UnlockLevelItem>();
        item.Init(world);

        return item;
    }

    public void OnCloseUnlockLevelsWindow() {
        // When closing over a finished game, the finish-screen unlock widget is refreshed if
        // another unlock is affordable; otherwise it is closed and removed from FinishController's
        // current widgets.
        if (GameController.instance.gState == GameController.GameState.Finished || GameController.instance.gState == GameController.GameState.FinishedChallenge) {
            if (TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)
                && TerrainContentController.instance.totalFloorCount >= requiredFloorsToUnlockLevelCount) {
                FinishController.instance.unlockLevelsWidget.ConfigWindow();
            } else {
                FinishController.instance.unlockLevelsWidget.CloseWidget();
                FinishController.instance.currentWidgets.Remove(FinishController.instance.unlockLevelsWidget);
            }
        }
        options.CloseWidget();
        // The content is disabled only after the reversed background fade has had its full
        // duration.
        Invoke("DisableUnlockLevelsWindow", background.duration);
        background.PlayReverse();
    }

    public void ShowUnlockLevelsWindow() {
        UpdateItems();
        NGUITools.SetActive(content, true);
        background.enabled = true;
        background.PlayForward();
        NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, false);
        options.ShowWidget();

        // lockedWorlds decides below whether the unlock button or the floors-left label appears.
        lockedWorlds = TerrainContentController.instance.worlds.Where(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked).ToList();
        NGUITools.SetActive(unlockedCountLabel.gameObject, true);
        UpdateUnlockedCount();

        NGUITools.SetActive(counterLabel.gameObject, true);
        // The counter starts at the first world, and OnCentered updates it as the grid scrolls.
        UpdateCounterLabel(1);

        if(GameController.instance.gState == GameController.GameState.WaitingToStart) {
            EveryPlayController.instance.HideButton();
        }
        if (lockedWorlds.Count > 0) {
            // If affordable, the button tween plays in; otherwise the label shows the shortfall,
            // e.g. requirement 10 with 4 floors gives 6.
            if (TerrainContentController.instance.totalFloorCount >= requiredFloorsToUnlockLevelCount) {
                NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, false);
                unlockButtonTween.enabled = true;
                unlockButtonTween.PlayForward();
            } else {
                NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, true);
                floorsLeftToUnlockLevelLabel.text = Localization.Get("floorsLeftToUnlockLevel").Replace("*", (requiredFloorsToUnlockLevelCount - TerrainContentController.instance.totalFloorCount).ToString());
            }
        }
        levelsGrid.transform.parent.GetComponent<UIPanel>().enabled = true;
        foreach (UnlockLevelItem item in gridItems) {
            item.UpdateItem();
        }
    }

    public void UpdateUnlockedCount() {
        // Shows unlocked over total normal worlds, e.g. 3/8.
        unlockedCountLabel.text = TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal && w.unlocked).Count().ToString() + "/" +
            TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal).Count().ToString();
    }

    public void UpdateCounterLabel(int index) {
        counterLabel.text = index.ToString() + "/" +
            TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal).Count().ToString();
    }

    public void DisableUnlockLevelsWindow() {
        NGUITools.SetActive(content, false);
        // The recording button is shown again only in the menu state; it was hidden when the
        // window opened before a game started.
        if (GameController.instance.gState == GameController.GameState.Menu) {
            EveryPlayController.instance.ShowRecordingButton();
        }
    }

    public UnlockLevelItem GetScrollItemOfLevel(WorldType item) {
        return gridItems.Find(uli => uli.unlockWorld == item);
    }

    public void OnUnlockRandomLevel() {
        // Repeats the affordability check, so a tap without enough floors does nothing.
        if (TerrainContentController.instance.totalFloorCount >= requiredFloorsToUnlockLevelCount) {
            unlockButtonTween.PlayReverse();
            // Disables the grid panel and hides every grid model while the reels spin in front of
            // them.
            levelsGrid.transform.parent.GetComponent<UIPanel>().enabled = false;
            foreach (UnlockLevelItem item in gridItems) {
                item.currentItem.GetComponent<MeshRenderer>().enabled = false;
            }
            NGUITools.SetActive(counterLabel.gameObject, false);
            options.CloseWidget();
            // Started by name, so StopCoroutine("RandomLevelSelection") can end it.
            StartCoroutine("RandomLevelSelection");
        }
    }

    /// <summary>
    /// Needs at least one locked world, two reels and three stop positions.
    /// </summary>
    public IEnumerator RandomLevelSelection() {
        int itemToCenterIndex = 0;
        int itemToGoIndex = 1;
        float timer = 0f;
        float lerpTime = 0.2f;
        // Integer Random.Range gives 10 to 19 reel steps.
        int iterations = Random.Range(10, 20);
        int currentIndex = 0;
        lockedWorlds = TerrainContentController.instance.worlds.Where(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked).ToList();


        // Reel 0 starts at the entry stop with locked world 0; reel 1 starts at the centre with
        // world 1, or world 0 again when only one world is locked.
        items[0].transform.position = positions[0].position;
        GameObject maqueta1 = Instantiate(PoolManager.instance.GetPool(lockedWorlds[currentIndex].worldName + "_maqueta_prefab").prefab).gameObject;
        maqueta1.transform.parent = items[0].transform;
        maqueta1.transform.localPosition = Vector3.zero;
        maqueta1.transform.localEulerAngles = Vector3.zero;
        maqueta1.transform.localScale = Vector3.one;
        maqueta1.GetComponent<MeshRenderer>().material = lockedWorlds[currentIndex].greyScaleMaterial;
        currentIndex++;
        if (currentIndex > lockedWorlds.Count - 1) {
            currentIndex = 0;
        }

        items[1].transform.position = positions[1].position;
        GameObject maqueta2 = Instantiate(PoolManager.instance.GetPool(lockedWorlds[currentIndex].worldName + "_maqueta_prefab").prefab).gameObject;
        maqueta2.transform.parent = items[1].transform;
        maqueta2.transform.localPosition = Vector3.zero;
        maqueta2.transform.localEulerAngles = Vector3.zero;
        maqueta2.transform.localScale = Vector3.one;
        maqueta2.GetComponent<MeshRenderer>().material = lockedWorlds[currentIndex].greyScaleMaterial;

        for (int i = 0; i < iterations; i++) {
            timer = 0f;
            // Each step slides the entering reel from entry to centre and the centred reel from
            // centre to exit over lerpTime seconds, advancing one frame per yield.
            while (timer / lerpTime < 1f) {
                timer += Time.deltaTime;
                items[itemToCenterIndex].transform.position = Vector3.Lerp(positions[0].position, positions[1].position, timer / lerpTime);
                items[itemToGoIndex].transform.position = Vector3.Lerp(positions[1].position, positions[2].position, timer / lerpTime);
                yield return null;
            }

            // The reel that left loses its model; below it is reloaded with the next world and
            // moved back to the entry stop.
            GameObject child = items[itemToGoIndex].transform.GetChild(0).gameObject;
            if (child != null) {
                Destroy(child);
            }

            // currentIndex cycles through lockedWorlds and always names the model loaded most
            // recently.
            currentIndex++;
            if (currentIndex > lockedWorlds.Count - 1) {
                currentIndex = 0;
            }
            // Slows the final moves: with 12 iterations, lerpTime grows after steps 7 to 11, so
            // the last four moves take 0.3 to 0.6 seconds.
            if (i > iterations - 6) {
                lerpTime += 0.1f;
            }

            // The reels swap roles after every step.
            if (itemToGoIndex == 0) {
                itemToGoIndex = 1;
                itemToCenterIndex = 0;
            } else {
                itemToGoIndex = 0;
                itemToCenterIndex = 1;
            }

            GameObject maqueta = Instantiate(PoolManager.instance.GetPool(lockedWorlds[currentIndex].worldName + "_maqueta_prefab").prefab).gameObject;
            maqueta.transform.parent = items[itemToCenterIndex].transform;
            maqueta.transform.localPosition = Vector3.zero;
            maqueta.transform.localEulerAngles = Vector3.zero;
            maqueta.transform.localScale = Vector3.one;
            maqueta.GetComponent<MeshRenderer>().material = lockedWorlds[currentIndex].greyScaleMaterial;
            items[itemToCenterIndex].transform.position = positions[0].position;
            AudioManager.instance.PlayClip("UI", "levelSlot");
        }
        // The newest model waits at the entry stop, so the world at the centre is one index back,
        // wrapping to the last locked world.
        currentIndex--;
        if (currentIndex < 0) {
            currentIndex = (lockedWorlds.Count - 1);
        }
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlayClip("UI", "winLevel");
        PoolManager.Spawn("ColoredExplosion", positions[1].position - Vector3.forward * 3f);
        yield return new WaitForSeconds(0.5f);
        // After the last swap, itemToGoIndex is the reel sitting at the centre; its grey model
        // receives the world's normal material.
        items[itemToGoIndex].transform.GetChild(0).GetComponent<MeshRenderer>().material = lockedWorlds[currentIndex].material;
        // Progress is saved after the unlock and again after spending floors; 25 floors with
        // requirement 10 leaves 15 and moves on to the next cost.
        lockedWorlds[currentIndex].unlocked = true;

        SocialServices.GameManager.instance.SaveProgress();

        TerrainContentController.instance.totalFloorCount = TerrainContentController.instance.totalFloorCount - requiredFloorsToUnlockLevelCount;
        TerrainContentController.instance.currentUnlockFloor++;
        SocialServices.GameManager.instance.SaveProgress();

        UpdateUnlockedCount();

        // UpdateLevel reads the increased currentUnlockFloor to load the next requirement before
        // affordability is checked again.
        UpdateLevel();
        if (TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)) {
            if (TerrainContentController.instance.totalFloorCount >= requiredFloorsToUnlockLevelCount) {
                NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, false);
                yield return new WaitForSeconds(0.25f);
                unlockButtonTween.enabled = true;
                unlockButtonTween.PlayForward();
            } else if (TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)) {
                NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, true);
                floorsLeftToUnlockLevelLabel.text = Localization.Get("floorsLeftToUnlockLevel").Replace("*", (requiredFloorsToUnlockLevelCount - TerrainContentController.instance.totalFloorCount).ToString());
            }
        }       
        // Scrolls the grid to the newly unlocked world, then lets it recentre normally a second
        // later.
        levelsGrid.GetComponent<UICenterOnChild>().CenterOn(GetScrollItemOfLevel(lockedWorlds[currentIndex]).transform);
        yield return new WaitForSeconds(1);
        levelsGrid.GetComponent<UICenterOnChild>().Recenter();

        // Removes both reel models and restores the grid that OnUnlockRandomLevel hid.
        foreach (GameObject item in items) {
            Destroy(item.transform.GetChild(0).gameObject);
        }
        NGUITools.SetActive(counterLabel.gameObject, true);
        levelsGrid.transform.parent.GetComponent<UIPanel>().enabled = true;
        foreach (UnlockLevelItem item in gridItems) {
            item.currentItem.GetComponent<MeshRenderer>().enabled = true;
        }
        foreach (UnlockLevelItem item in gridItems) {
            item.UpdateItem();
        }
        options.ShowWidget();
    }

    public void OnLevelBought(WorldType boughtWorld) {
        // The explosion appears in front of whichever grid item is currently centred.
        PoolManager.Spawn("ColoredExplosion", levelsGrid.GetComponent<UICenterOnChild>().centeredObject.transform.position - Vector3.forward * 3f);

        Analytics.CustomEvent("UnlockLevel", new Dictionary<string, object>{
                    { "LevelName", boughtWorld.worldName}
                });

        // A purchase unlocks directly, without spending floors or advancing currentUnlockFloor.
        boughtWorld.unlocked = true;
        SocialServices.GameManager.instance.SaveProgress();

        UpdateItems();
        UpdateUnlockedCount();

        AudioManager.instance.PlayClip("UI", "winLevel");

        // If that was the last locked world, the floors-left label is hidden, and the unlock
        // button tween is reversed when enough floors had shown it.
        if (!TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)) {
            NGUITools.SetActive(floorsLeftToUnlockLevelLabel.gameObject, false);
            if (TerrainContentController.instance.totalFloorCount >= requiredFloorsToUnlockLevelCount) {
                unlockButtonTween.PlayReverse();
            }
        }

        // Sends the number of unlocked normal worlds as a OneSignal tag string.
        OneSignal.SendTag("UnlockedLevelCount", TerrainContentController.instance.worlds.Where(w => w.gameType == GameTypeWorld.Normal && w.unlocked).ToList().Count.ToString());
    }
}
