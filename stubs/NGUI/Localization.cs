// Stand-in for NGUI's Localization: not the UI library, just what src/ calls, enough for the game to run headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

// Reads Resources/Localization.json: {"English": {"key": "text", ...}, "Spanish": {...}}.
public static class Localization
{
	static Dictionary<string, Dictionary<string, string>> mData;
	static string mLanguage;

	static void Load()
	{
		if (mData != null) return;
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
		mData = File.Exists(path)
			? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
			: new Dictionary<string, Dictionary<string, string>>();
		// The first language in the file until one is chosen.
		if (mLanguage == null)
			foreach (string name in mData.Keys) { mLanguage = name; break; }
	}

	public static string language
	{
		get { Load(); return mLanguage; }
		set { Load(); mLanguage = value; }
	}

	// An unknown key (or language) gives the key back.
	public static string Get(string key)
	{
		Load();
		Dictionary<string, string> words;
		string text;
		if (mLanguage != null && mData.TryGetValue(mLanguage, out words) && words.TryGetValue(key, out text)) return text;
		return key;
	}
}
