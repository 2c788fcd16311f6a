/*
 * Survives scene loads and loads the skin lists from a Resources asset. It locks every part except
 * a few defaults, then lays saved per-part data from PlayerPrefs over them. Saving writes heads,
 * bodies and legs as three sections joined by semicolons. Loading splits those sections apart and
 * gives each part the entry at its id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MarketContentController : MonoBehaviour {

	public static MarketContentController instance;

	private const string dataKey = "data";

	public List<RobotSkinPart> heads;
	public List<RobotSkinPart> bodies;
	public List<RobotSkinPart> legs;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);

		LoadSkinData ();
	}

	public void LoadSkinData()
	{
		MarketContentHolder loaded = Resources.Load ("MarketContentHolder") as MarketContentHolder;
		if (loaded != null)
		{
			heads = loaded.heads;
			bodies = loaded.bodies;
			legs = loaded.legs;

			//Initialize all skins as not unlocked, except default skins
			foreach (RobotSkinPart part in heads)
			{
				part.unlocked = false;
			}

			heads [0].unlocked = true;
			// The heads list must hold at least 34 entries for these default unlocks.
			heads [33].unlocked = true;

			foreach (RobotSkinPart part in bodies)
			{
				part.unlocked = false;
			}

			bodies [0].unlocked = true;

			foreach (RobotSkinPart part in legs) 
			{
				part.unlocked = false;
			}

			legs [0].unlocked = true;

			//Then load from last save O.O only data
			LoadFromDisk ();
		} 
		else 
		{
			Debug.LogWarning ("¡No existe el contenedor de skins!");
		}
	}

	public void LoadFromDisk()
	{
		if (!PlayerPrefs.HasKey (dataKey))
		{
			// On a first run with no save, the default unlocked state is written out at once.
			SaveToDisk ();
		} 
		else
		{
			FromString (PlayerPrefs.GetString (dataKey));
		}
	}

	public void SaveToDisk()
	{
		PlayerPrefs.SetString (dataKey, ToString ());
	}

	override public string ToString()
	{
		string s = string.Empty;

		foreach (RobotSkinPart p in heads)
		{
			// Nothing is inserted between parts here, while FromString splits each section on
			// commas. The two match only if each part's own string ends with a comma.
			s += p.ToString ();
		}

		s += ";";

		foreach (RobotSkinPart p in bodies)
		{
			s += p.ToString ();
		}

		s += ";";

		foreach (RobotSkinPart p in legs)
		{
			s += p.ToString ();
		}

		return s;
	}

	public void FromString(string s)
	{
		string[] chunks = s.Split (';');

		string[] headsData = chunks[0].Split(',');

		foreach (RobotSkinPart p in heads)
		{
			// With a trailing comma, the split gives one empty last element, so "a,b,c," has
			// length 4 and accepts ids 0 to 2. Parts whose id is past the saved entries keep their
			// defaults.
			if (headsData.Length - 2 >= p.id)
			{
				p.FromString (headsData [p.id]);
			}
		}


		string[] bodiesData = chunks[1].Split(',');

		foreach (RobotSkinPart p in bodies)
		{
			if (bodiesData.Length - 2 >= p.id)
			{
				p.FromString (bodiesData [p.id]);
			}
		}

		string[] legsData = chunks[2].Split(',');

		foreach (RobotSkinPart p in legs)
		{
			if (legsData.Length - 2 >= p.id)
			{
				p.FromString (legsData [p.id]);
			}
		}
	}
}
