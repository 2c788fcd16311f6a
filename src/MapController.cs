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
