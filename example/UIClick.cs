// A button of the scene, as the UI library gives it: it calls its handler ("Type.Method") on the component of that
// type on its object or above it, else on the type's instance. A tap on its collider seen through the UI camera
// presses it (the start screen's), and so does the start's `click`, while a player can see it.
using System;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class UIClick : MonoBehaviour
{
	public Camera uiCamera;
	public string handler;

	void Update()
	{
		RaycastHit hit;
		if (uiCamera && EasyTouch.current.type == EasyTouch.EvtType.On_SimpleTap
			&& Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == gameObject)
			Press();
	}

	// Why a player can't press it now, or null: its object hidden, its collider off, or the widget it sits on
	// not open (the option buttons' widget keeps no state).
	public string WhyHidden()
	{
		Collider collider = GetComponent<Collider>();
		WidgetBehaviour widget = GetComponentInParent<WidgetBehaviour>();
		if (!gameObject.activeInHierarchy) return "not shown";
		if (collider != null && !collider.enabled) return "its collider is off";
		if (widget != null && !(widget is OptionButtonWidget) && widget.state != WidgetBehaviour.WidgetState.OPENED) return "its widget is not open";
		return null;
	}

	public void Press()
	{
		int dot = handler.LastIndexOf('.');
		Type type = typeof(GameController).Assembly.GetType(handler.Substring(0, dot));
		object target = null;
		for (Transform t = transform; t != null && target == null; t = t.parent) target = GameScene.Get(t.gameObject, type);
		try { type.GetMethod(handler.Substring(dot + 1), Type.EmptyTypes).Invoke(target ?? type.GetField("instance").GetValue(null), null); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}
}
