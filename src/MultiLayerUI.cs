using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Exemple use of UI button and multilayer instance
/// </summary>
public class MultiLayerUI : MonoBehaviour {
	
	/// <summary>
	/// true : the instance will be picked directly on the first touch
	/// false : the picked instance will be the first seen behind the previous already picked instance
	/// </summary>
	public void SetAutoSelect(bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}
	
	/// <summary>
	/// true : An instance will be picked in the On_TouchStart event but will be updated in the the On_Touch event
	/// false : pickedObject will be set only on the On_TouchStart event and will not be updated 
	/// </summary>
	public void SetAutoUpdate(bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}
	
	/// <summary>
	/// Set layer 1 pickable or not
	/// </summary>
	public void Layer1(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
			// Shift binds tighter than OR, so this adds bit 8 (value 256), making layer 8
			// pickable.
			layer = layer | 1 << 8;
		}
		else {
			// The double complement gives original & ~bit, which clears bit 8: a mask of 0x700
			// (layers 8 to 10) becomes 0x600.
			layer = ~layer;
			layer = ~(layer | 1 << 8);
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
	
	/// <summary>
	/// Set layer 2 pickable or not
	/// </summary>
	public void Layer2(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
			layer = layer | 1 << 9;
		}
		else {
			// "=~" is assignment of a complement, the same as in Layer1; this clears bit 9.
			layer =~ layer;
			layer =~ (layer | 1 << 9);
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
	
	/// <summary>
	/// Set layer 3 pickable or not
	/// </summary>
	public void Layer3(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
			layer = layer | 1 << 10;
		}
		else {
			// Same double complement as Layer1; this clears bit 10.
			layer = ~layer;
			layer = ~(layer | 1 << 10);
		}
		EasyTouch.Set3DPickableLayer(layer);
	}
}
