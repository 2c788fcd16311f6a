/*
 * Asset type holding the three skin part lists that MarketContentController loads from Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketContentHolder : ScriptableObject {

	public List<RobotSkinPart> heads;
	public List<RobotSkinPart> bodies;
	public List<RobotSkinPart> legs;

}
