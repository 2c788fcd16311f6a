// The UI library's click on the start screen: a tap on this collider, seen through the UI camera, calls the
// method its button names (GameController.StartMoving), as the scene's button would.
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class UIClick : MonoBehaviour
{
	public Camera uiCamera;
	public MonoBehaviour target;
	public string method;

	void Update()
	{
		RaycastHit hit;
		if (EasyTouch.current.type == EasyTouch.EvtType.On_SimpleTap
			&& Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == gameObject)
			target.SendMessage(method);
	}
}
