// Stand-in for the in-game log viewer plugin (Reporter): not the plugin, just what src/ calls, enough for the game to run headless.
using System.Collections.Generic;
using UnityEngine;

// Collects every Debug log line; OnGUIDraw lays out the newest ones as the text on screen.
public class Reporter : MonoBehaviour
{
	const int shownLines = 20;

	public List<string> logs = new List<string>();
	// What the last OnGUIDraw put on screen, one log line a row.
	public string shownText = "";

	void Awake() { Application.logMessageReceived += OnLog; }

	void OnDestroy() { Application.logMessageReceived -= OnLog; }

	void OnLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(type == LogType.Log ? condition : type + ": " + condition);
	}

	public void OnGUIDraw()
	{
		int first = Mathf.Max(0, logs.Count - shownLines);
		shownText = string.Join("\n", logs.GetRange(first, logs.Count - first));
	}
}
