using UnityEngine;

/// <summary>
/// A slot of the finish screen; a widget shown in it marks it taken until it closes.
/// </summary>
[System.Serializable]
public class WidgetPosition
{
	public Vector3 widgetPosition;
	public bool isFree = true;
}
