/*
 * Sets up one content icon on a map row. It picks the icon sprite by content type and the
 * background sprite by the floor's place relative to the floor being built.
 */
using UnityEngine;

public class MapItemContent : MonoBehaviour {

	private const string surpriseBoxIconName = "dr_icono_regalo";
	private const string checkpointIconName = "dr_icono_checkpoint";
	private const string gameTimeIconName = "dr_icono_energia";

	private const string whiteBackgroundName = "dr_mapa_nivel_blanco2";
	private const string redBackgroundName = "dr_mapa_nivel_rojo2";
	private const string greenBackgroundName = "dr_mapa_nivel_verde2";

	public UISprite icon;
	public UISprite background;

	MapItemContentType type;

	public void Init(int heigth, MapItemContentType t)
	{
		type = t;

		// Only the next floor gets the green background, and higher floors get white. A floor at
		// or below currentFloor keeps whatever background the pooled object last had.
		if (heigth == TerrainBuilder.instance.currentFloor + 1)
		{
			background.spriteName = greenBackgroundName;
		} 
		else if (heigth > TerrainBuilder.instance.currentFloor + 1)
		{
			background.spriteName = whiteBackgroundName;
		}

		// Any other content type leaves the icon sprite as it was.
		switch (t)
		{
		case MapItemContentType.Checkpoint:
			icon.spriteName = checkpointIconName;
			break;
		case MapItemContentType.GameTime:
			icon.spriteName = gameTimeIconName;
			break;
		case MapItemContentType.SurpriseBox:
			icon.spriteName = surpriseBoxIconName;
			break;
		}
	}

}
