// The typed commands of the example, for the program and the tests: each drives the frames it needs and returns
// one line of state (game state, floor and block, score, coins, battery, and what was shown or played since).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Commands
{
	const string Usage = "commands: tap, swipe left|right|up|down, wait SECONDS, click Button.Method, state";
	static int played, urls, ads;
	static HashSet<string> shown = new HashSet<string>();

	public static string Run(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return null;
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		float seconds = 0;
		switch (w[0])
		{
			case "tap":
				Press(centre, centre, 1);
				break;
			case "swipe":
				int d = w.Length == 2 ? Array.IndexOf(new[] { "left", "right", "up", "down" }, w[1]) : -1;
				if (d < 0) return Usage;
				Press(centre, centre + new[] { Vector3.left, Vector3.right, Vector3.up, Vector3.down }[d] * 200, 4);
				break;
			case "wait":
				if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return Usage;
				EngineHost.Run(seconds);
				break;
			case "click":
				string error = Click(w);
				if (error != null) return error;
				break;
			case "state":
				return Line(true);
			default:
				return Usage;
		}
		return Line(false);
	}

	// Pointer down, moved to `to` over some frames, up; then the hop it starts has time to land.
	static void Press(Vector3 from, Vector3 to, int frames)
	{
		for (int i = 0; i <= frames; i++)
		{
			Input.SetPointer(Vector3.Lerp(from, to, i / (float)frames), true);
			EngineHost.Step();
		}
		Input.SetPointer(to, false);
		EngineHost.Step();
		EngineHost.Run(0.3f);
	}

	// A tap on a button of the scene: `click Who.Method` presses the first button a player can see whose handler is
	// that, or whose handler's method it is on an object (or under one) named Who; otherwise nothing changes.
	static string Click(string[] w)
	{
		int dot = w.Length == 2 ? w[1].LastIndexOf('.') : -1;
		if (dot <= 0) return Usage;
		string who = w[1].Substring(0, dot), method = w[1].Substring(dot + 1);
		bool Named(UIClick b)
		{
			if (("." + b.handler).EndsWith("." + w[1])) return true;
			for (Transform t = b.transform; t != null; t = t.parent)
				if (t.name == who) return b.handler.EndsWith("." + method);
			return false;
		}
		List<UIClick> named = UnityEngine.Object.FindObjectsOfType<UIClick>().Concat(GameScene.buttons).Where(b => b && Named(b)).ToList();
		if (named.Count == 0) return w[1] + " is no button of the scene";
		UIClick button = named.FirstOrDefault(b => b.WhyHidden() == null);
		if (button == null) return w[1] + ": " + named[0].WhyHidden();
		button.Press();
		EngineHost.Step();
		return null;
	}

	static string Line(bool detail)
	{
		GameController game = GameController.instance;
		RobotController robot = RobotController.instance;
		if (!game || !robot) return "no scene";
		var s = new List<string> { game.gState.ToString() };
		if (VariablesGlobales.selectedGameMode != GameMode.Endless) s.Add("mode=" + VariablesGlobales.selectedGameMode);
		if (VariablesGlobales.tutorialEnabled) s.Add("tutorialStep=" + InGameTutorialController.instance.currentStepID);
		Block block = robot.currentBlockInfo;
		s.Add("floor=" + robot.currentHeight + (block ? " row=" + block.row + " col=" + block.column : ""));
		s.Add("score=" + ScoreManager.instance.currentScore);
		s.Add("coins=" + VirtualCurrency.instance.currency + " picked=" + robot.collectedCoins);
		s.Add("battery=" + TimerController.instance.myLeftTime.ToString("0.0", CultureInfo.InvariantCulture));
		if (robot.mState == RobotController.CrossyControllerState.Dead) s.Add("dead=" + robot.deadReason);
		if (Time.timeScale == 0) s.Add("paused");

		var now = GameScene.watched.Where(g => g && g.activeInHierarchy && (!(g.GetComponent<WidgetBehaviour>() is WidgetBehaviour wb)
			|| wb.state == WidgetBehaviour.WidgetState.OPENED || wb.state == WidgetBehaviour.WidgetState.USING)).Select(g => g.name).ToList();
		List<string> changes = now.Where(n => !shown.Contains(n)).Select(n => "+" + n).Concat(shown.Where(n => !now.Contains(n)).Select(n => "-" + n)).ToList();
		shown = new HashSet<string>(now);
		Since("played", AudioSource.played, ref played, s);
		Since("opened", Application.openedURLs, ref urls, s);
		Since("ads", Advertisement.shown, ref ads, s);
		if (changes.Count > 0) s.Add("shown: " + string.Join(" ", changes));
		if (detail)
		{
			FloorCubeInfo floor = TerrainBuilder.instance.GetFloorByHeight(robot.currentHeight);
			IEnumerable<string> items = floor == null ? new string[0] : floor.contents.Where(c => c && c.gameObject.activeInHierarchy).Select(c =>
				(c is TuercaBehaviour ? "coin" : c is BatteryBehaviour ? "battery" : c is TutorialBlock sign ? "sign \"" + sign.text.text + "\"" : c.GetType().Name.Replace("_Behaviour", "").Replace("Behaviour", ""))
				+ " r" + Mathf.RoundToInt((c is LaserTrap_Behaviour l ? l.startCube.transform : c.transform).position.z) + (c is PickUp_Behaviour ? "c" + Mathf.RoundToInt(c.transform.position.x) : "")).Distinct();
			s.Add("on floor: " + string.Join(", ", items));
		}
		return string.Join("  ", s);
	}

	// The entries added to a record since the last line (a record cleared by EngineHost.Reset starts over).
	static void Since(string label, List<string> record, ref int from, List<string> line)
	{
		if (record.Count < from) from = 0;
		// Repeats counted: "laserOnClip x3".
		if (record.Count > from) line.Add(label + ": " + string.Join(" ", record.Skip(from).GroupBy(x => x).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
		from = record.Count;
	}
}
