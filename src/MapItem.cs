/*
 * Builds one map row for a floor. It shows the floor number and colours the background by where
 * the floor lies against the robot's height. For floors at or above that height, it spawns a
 * pooled icon for each content the floor holds. Init and UpdateItem assign the floor and rebuild
 * the row. UpdateData can be called again alone after the robot climbs, and it recycles the
 * previous icons before spawning new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapItem : MonoBehaviour {

	public FloorLevel floor;
	public UIGrid mGrid;

	public List<MapItemContent> floorItems;

	public UILabel heightLabel;
	public TweenColor background;

	public Color normalColor;
	public Color currentFloorColor;
	public Color previousFloorsColor;

	/* Data Initializations */

	public void Init(FloorLevel floor)
	{
		this.floor = floor;

		UpdateItem (floor);
	}

	public void UpdateItem(FloorLevel floor)
	{
		this.floor = floor;

		UpdateData();
	}

	public void UpdateData()
	{
		heightLabel.text = floor.floorHeight.ToString ();

		//First : Delete the old data, this is so much resource consuming
		if (floorItems.Count > 0)
		{
			for (int i = 0; i < floorItems.Count; i++)
			{
				// Each icon is taken off this row's grid before it goes back to the pool.
				floorItems[i].transform.parent = null;
				floorItems [i].GetComponent<PoolItem>().Recycle();
			}
		}

		// Where h is the robot's height: floors below h-1 get the previous colour with no tween,
		// and floor h-1 fades from the current colour to the previous one. Floor h fades from
		// normal to current and then runs the alpha tween. Higher floors stay normal. With h = 7,
		// floor 5 is previous, 6 fades out, 7 is highlighted and 8 is normal.
		if (floor.floorHeight < RobotController.instance.currentHeight - 1)
		{
			background.gameObject.GetComponent<UISprite> ().color = previousFloorsColor;
			TweenAlpha alpha = background.gameObject.GetComponent<TweenAlpha>();
			alpha.enabled = false;
			alpha.value = 1f;
		} 
		else if(floor.floorHeight == RobotController.instance.currentHeight - 1)
		{
			background.gameObject.GetComponent<UISprite> ().color = currentFloorColor;
			background.from = currentFloorColor;
			background.to = previousFloorsColor;
			background.enabled = true;
			background.ResetToBeginning ();
			background.PlayForward ();

			TweenAlpha alpha = background.gameObject.GetComponent<TweenAlpha> ();
			alpha.enabled = false;
			alpha.value = 1f;
		}
		else if (floor.floorHeight == RobotController.instance.currentHeight)
		{
			//New floor!
			background.gameObject.GetComponent<UISprite> ().color = normalColor;
			background.from = normalColor;
			background.to = currentFloorColor;
			background.enabled = true;
			background.ResetToBeginning ();
			background.PlayForward ();

			TweenAlpha alpha = background.gameObject.GetComponent<TweenAlpha> ();
			// Delaying the alpha tween by the colour tween's duration makes it start once the
			// colour fade has ended.
			alpha.delay = background.duration;
			alpha.ResetToBeginning ();
			alpha.enabled = true;
			alpha.PlayForward ();
		}
		else
		{
			background.gameObject.GetComponent<UISprite> ().color = normalColor;

			TweenAlpha alpha = background.gameObject.GetComponent<TweenAlpha>();
			alpha.enabled = false;
			alpha.value = 1f;
		}

		// The list is replaced even when no icons are spawned, so floors below the robot hold
		// none.
		floorItems = new List<MapItemContent> ();

		// Floors the robot has passed show only their colour, with no content icons.
		if (floor.floorHeight >= RobotController.instance.currentHeight)
		{

			foreach (MapItemContentType m in floor.contents)
			{
				GameObject content = PoolManager.Spawn ("MapItemContent").gameObject;
				content.transform.parent = mGrid.transform;
				content.transform.localPosition = Vector3.zero;
				content.transform.localScale = Vector3.one;
				NGUITools.MarkParentAsChanged (content);

				MapItemContent c = content.GetComponent<MapItemContent> ();
				c.Init (floor.floorHeight, m);

				floorItems.Add (c);
			}

			mGrid.repositionNow = true;
		}

	}

}
