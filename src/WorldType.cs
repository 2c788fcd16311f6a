using UnityEngine;

[System.Serializable]
public class WorldType
{
	public int id;
	public World world;
	public string worldName;
	public GameTypeWorld gameType;
	public bool unlocked;
	public Material material;
	public Material greyScaleMaterial;

	/// <summary>
	/// One field a world, ended by a comma: TerrainContentController joins the worlds and reads field id back.
	/// </summary>
	public override string ToString()
	{
		return (unlocked ? "1" : "0") + ",";
	}

	public void FromString(string s)
	{
		unlocked = s == "1";
	}
}
