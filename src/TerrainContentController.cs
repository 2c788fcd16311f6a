/*
 * Holds world unlock data and floor counters in one instance that survives scene loads, filled
 * from a TerrainContentHolder resource on Awake. LoadTerrainData resets that data to a default
 * where the first two worlds are unlocked and both counters are zero. LoadFromDisk then replaces
 * it from PlayerPrefs, or writes the defaults there if nothing is stored yet. ToString and
 * FromString share one comma-separated form, with the two counters first and each world's text
 * after them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainContentController : MonoBehaviour
{
    public static TerrainContentController instance;

    const string levelsKey = "levels";
    const string totalFloorCountKey = "TotalFloors";
    const string currentUnlockFloorKey = "CurrentUnlockLevel";

    public int totalFloorCount;
    public int currentUnlockFloor;

    public List<WorldType> worlds;

    void Awake()
    {
        // The most recent instance to wake replaces any earlier one in this static field.
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        LoadTerrainData();
    }

    public void LoadTerrainData()
    {
        TerrainContentHolder holder = (Resources.Load("TerrainContentHolder") as TerrainContentHolder);

        if (holder != null)
        {
            worlds = holder.worlds;

            //Reiniciamos los niveles desbloqueados
            foreach (var item in worlds)
            {
                item.unlocked = false;
            }

            //Desbloquemos los primeros dos
            worlds[0].unlocked = true;
            // Needs at least two worlds in the holder, otherwise this indexing throws.
            worlds[1].unlocked = true;

            //Reiniciamos los contadores globales
            currentUnlockFloor = 0;
            totalFloorCount = 0;
        }
        else
            Debug.LogWarning("¡No existe el contenedor de worlds!");
    }

    public void LoadFromDisk()
    {
        if (!PlayerPrefs.HasKey(levelsKey))
        {
            // On first run this stores the defaults set by LoadTerrainData, so worlds must already
            // be loaded.
            SaveToDisk();
        }
        else
        {
            string levelsString = PlayerPrefs.GetString(levelsKey);
            string[] splittedLevels = levelsString.Split(',');

            foreach (var item in worlds)
            {
                // Each world reads the field at its own id, so ids index the split string
                // directly.
                item.FromString(splittedLevels[item.id]);
            }

            currentUnlockFloor = PlayerPrefs.GetInt(currentUnlockFloorKey, 0);
            totalFloorCount = PlayerPrefs.GetInt(totalFloorCountKey, 0);
        }
    }

    public void SaveToDisk()
    {
        PlayerPrefs.SetString(levelsKey, LevelsToString());
        PlayerPrefs.SetInt(currentUnlockFloorKey, currentUnlockFloor);
        PlayerPrefs.SetInt(totalFloorCountKey, totalFloorCount);
    }

    public override string ToString()
    {
        string levelsString = string.Empty;

        levelsString += currentUnlockFloor.ToString() + ",";
        levelsString += totalFloorCount.ToString() + ",";
        foreach (WorldType item in worlds)
        {
            levelsString += item.ToString();
        }

        return levelsString;
    }

    public string LevelsToString()
    {
        string levelsString = string.Empty;

        foreach (WorldType item in worlds)
        {
            levelsString += item.ToString();
        }

        return levelsString;
    }

    public void FromString(string s)
    {
        string[] splittedString = s.Split(',');

        currentUnlockFloor = int.Parse(splittedString[0]);
        totalFloorCount = int.Parse(splittedString[1]);

        foreach (var item in worlds)
        {
            // Offset by two because fields 0 and 1 hold the counters, so a world with id 0 reads
            // field 2.
            item.FromString(splittedString[item.id + 2]);
        }
    }
}
