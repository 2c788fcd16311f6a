using UnityEngine;

[System.Serializable]
public class RobotSkinPart
{
	public int id;
	public SkinPartType type;
	public int price;
	public PriceType priceType;
	public string sku;
	public bool unlocked;
	public Mesh skinMesh;
	public Material normalMaterial;

	/// <summary>
	/// One field a part, ended by a comma: MarketContentController joins the parts and reads field id back.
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
