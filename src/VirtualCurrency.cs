/*
 * Holds the coin balance as a scene-persistent singleton, saved to PlayerPrefs under key after
 * each change and pushed to the HUD when one exists.
 */
using UnityEngine;

public class VirtualCurrency : MonoBehaviour 
{
	public static VirtualCurrency instance;
	public const string key = "tornillos";
	public int currency = 150;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start ()
	{
		if(HUDController.instance != null)
		{
			UpdateUI();
		} 
	}

	public void OnAddCurrency(int coinCount)
	{
		currency += coinCount;

		SaveToDisk();

		if(HUDController.instance != null)
		{
			UpdateUI();
		}
	}

	public void OnSpent(int coinCount)
	{
		// Spending more than the balance floors it at 0: 30 minus 50 gives -20, clamped to 0.
		currency = (int)Mathf.Clamp((float)currency - coinCount, 0, float.PositiveInfinity);

		SaveToDisk();

		if(HUDController.instance != null)
		{
			UpdateUI();
		}
	}
	
	public void UpdateUI()
	{
		HUDController.instance.UpdateCurrency();
	}


	public void LoadFromCloud(string data)
	{
		// int.Parse throws on non-numeric data, leaving the balance and saved value untouched.
		currency = int.Parse(data); 
		SaveToDisk();
	}

	public void LoadFromDisk()
	{
		if(!PlayerPrefs.HasKey(key))
		{
			currency = 150;
			SaveToDisk();
		}
		else
		{
			currency = PlayerPrefs.GetInt(key);
		}
	}
	
	public void SaveToDisk()
	{
		PlayerPrefs.SetInt(key, currency);
	}

	public override string ToString ()
	{
		return currency.ToString();
	}
}
