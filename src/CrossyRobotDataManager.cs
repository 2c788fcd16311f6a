/*
 * A persistent singleton that packs market, terrain and currency state into one colon-separated
 * string, and into bytes in the platform default encoding. It unpacks them through each
 * controller's FromString or LoadFromCloud.
 */
using System.Text;
using UnityEngine;

public class CrossyRobotDataManager : MonoBehaviour
{
	public static CrossyRobotDataManager instance;
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{
		new SocialServices.GameManager();
	}

	public static string FromBytes (byte[] b)
	{
		return Encoding.Default.GetString (b);
	}

	public byte[] ToBytes ()
	{
		return Encoding.Default.GetBytes (this.ToString ());
	}

	public void FromString(string s)
	{
		// Expects the three fields in ToString's order. Any ':' inside a part would shift the
		// fields, and fewer than three parts throws.
		string[] tmpValues = s.Split(':');
		MarketContentController.instance.FromString (tmpValues [0]);
		TerrainContentController.instance.FromString (tmpValues[1]);
		VirtualCurrency.instance.LoadFromCloud (tmpValues[2]);
	}

	public override string ToString(){
		string final = string.Empty;
		final += MarketContentController.instance.ToString () + ":";
		final += TerrainContentController.instance.ToString () + ":";
		final += VirtualCurrency.instance.ToString ();
		return final;
	}

	[ContextMenu("RemoveData")]
	public void RemoveData ()
	{
		// Deletes every PlayerPrefs key, not only this manager's data; it is reachable from the
		// inspector context menu.
		PlayerPrefs.DeleteAll ();
	}
}
