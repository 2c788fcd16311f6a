using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloorLevel
{
	public int floorHeight;
	public List<MapItemContentType> contents;

	public FloorLevel(int lvl)
	{
		this.floorHeight = lvl;

		this.contents = new List<MapItemContentType> ();

		int gameTimeLastFloor = 0;
		int surpriseBoxLastFloor = 0;

		// Records the highest index among existing floors holding each item; this needs
		// MapController.instance and its floorLevels to exist before any FloorLevel is built.
		for (int i = 0; i < MapController.instance.floorLevels.Count; i++)
		{
			if (MapController.instance.floorLevels[i].contents.Contains (MapItemContentType.GameTime))
			{
				gameTimeLastFloor = i;
			}

			if (MapController.instance.floorLevels[i].contents.Contains (MapItemContentType.SurpriseBox))
			{
				surpriseBoxLastFloor = i;
			}
		}

		// Floor 1 gets time when the tutorial is off; otherwise time appears once the gap since
		// the last time floor reaches a random 4 or 5.
		if ((floorHeight == 1 && !VariablesGlobales.tutorialEnabled) || floorHeight - gameTimeLastFloor >= UnityEngine.Random.Range(4, 6))
		{
			contents.Add (MapItemContentType.GameTime);
		}
			

		// The * 100 / 100f leaves the gap unchanged, so the chance is gap / 100: 10 floors since
		// the last box gives 10%, 100 or more gives certainty.
		float surpriseBoxHeightAverage = Mathf.Clamp((floorHeight - surpriseBoxLastFloor) * 100 / 100f, 0, 100);

		if (floorHeight > 2 && 
			!VariablesGlobales.isNewPlayer && 
			VariablesGlobales.selectedGameMode == 0 &&	//Only available on infinity mode
			UnityEngine.Random.value < surpriseBoxHeightAverage / 100f)
		{		
			contents.Add (MapItemContentType.SurpriseBox);
		}
	}
}

[System.Serializable]
public class ChallengeFloor{
	public int floor;
}

/// <summary>
/// The floor map: one FloorLevel and one MapItem a floor, built a few floors ahead of the robot, and the
/// skin challenge's target floor.
/// </summary>
public class MapController : MonoBehaviour
{
	public static MapController instance;

	public List<FloorLevel> floorLevels;
	public List<MapItem> mapItems;

	// Target floors of the skin challenges, in order; OnChallengeCompleted moves to the next one.
	public List<ChallengeFloor> challenges;
	public ChallengeFloor currentChallenge;

	public UIGrid grid;
	public TweenTransform mapWidget;
	public int floorsAhead = 5;

	const string challengeKey = "ChallengeIndex";

	void Awake()
	{
		instance = this;
		floorLevels = new List<FloorLevel> ();
		mapItems = new List<MapItem> ();
		currentChallenge = challenges [Mathf.Min (PlayerPrefs.GetInt (challengeKey, 0), challenges.Count - 1)];
	}

	void Start()
	{
		UpdateMap ();
	}

	public void ShowMap(bool t)
	{
		mapWidget.enabled = true;
		if (t)
		{
			UpdateMap ();
			mapWidget.PlayForward ();
		}
		else
		{
			mapWidget.PlayReverse ();
		}
	}

	/// <summary>
	/// Recolours the rows by the robot's floor, then adds floors until floorsAhead lie above it.
	/// </summary>
	public void UpdateMap()
	{
		foreach (MapItem item in mapItems)
		{
			item.UpdateData ();
		}

		while (floorLevels.Count <= RobotController.instance.currentHeight + floorsAhead)
		{
			// FloorLevel reads the floors already listed, so each is built before it is added.
			FloorLevel floor = new FloorLevel (floorLevels.Count);
			floorLevels.Add (floor);

			GameObject go = PoolManager.Spawn ("MapItem").gameObject;
			go.name = floor.floorHeight.ToString ("000");
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			MapItem item = go.GetComponent<MapItem> ();
			item.Init (floor);
			mapItems.Add (item);
		}

		grid.repositionNow = true;
	}

	public void OnChallengeCompleted()
	{
		int next = Mathf.Min (PlayerPrefs.GetInt (challengeKey, 0) + 1, challenges.Count - 1);
		PlayerPrefs.SetInt (challengeKey, next);
		currentChallenge = challenges [next];
	}

	public int GetNextSurpriseFloorHeight()
	{
		return GetNextFloorHeight (MapItemContentType.SurpriseBox);
	}

	public int GetNextBatteryFloorHeight()
	{
		return GetNextFloorHeight (MapItemContentType.GameTime);
	}

	// The first floor above the one being built that holds this content, or 0 when none is known yet.
	int GetNextFloorHeight(MapItemContentType type)
	{
		FloorLevel floor = floorLevels.Find (f => f.floorHeight > TerrainBuilder.instance.currentFloor && f.contents.Contains (type));
		return floor != null ? floor.floorHeight : 0;
	}
}
