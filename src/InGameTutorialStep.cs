/*
 * Step data; its text is fetched from localization key "ingametutorial" plus stepID.
 */
using System;

[Serializable]
public class InGameTutorialStep {
	public int stepID;
	
	public string text
	{
		get
		{
			return Localization.Get("ingametutorial"+stepID);
		}
	}
}
