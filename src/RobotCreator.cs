using UnityEngine;

/// <summary>
/// The robot built from a head, a body and legs. head, body and legs are the parts shown; the selected ones
/// are kept in PlayerPrefs and shown again by ShowSelected.
/// </summary>
public class RobotCreator : MonoBehaviour
{
	public static RobotCreator instance;

	public RobotSkinPart head;
	public RobotSkinPart body;
	public RobotSkinPart legs;

	public MeshFilter headMesh;
	public MeshFilter bodyMesh;
	public MeshFilter legsMesh;

	void Awake()
	{
		instance = this;
		ShowSelected ();
	}

	public void ShowSelected()
	{
		head = MarketContentController.instance.heads [PlayerPrefs.GetInt (SelectedKey (SkinPartType.Head), 0)];
		body = MarketContentController.instance.bodies [PlayerPrefs.GetInt (SelectedKey (SkinPartType.Body), 0)];
		legs = MarketContentController.instance.legs [PlayerPrefs.GetInt (SelectedKey (SkinPartType.Legs), 0)];
		UpdateMeshes ();
	}

	public RobotSkinPart GetPart(SkinPartType type)
	{
		if (type == SkinPartType.Head)
			return head;
		if (type == SkinPartType.Body)
			return body;
		return legs;
	}

	public void SelectSkin(RobotSkinPart part)
	{
		ShowSkin (part);
		PlayerPrefs.SetInt (SelectedKey (part.type), part.id);
	}

	// Shows the part without choosing it (the market's browsing); ShowSelected puts the chosen ones back.
	public void ShowSkin(RobotSkinPart part)
	{
		if (part.type == SkinPartType.Head)
			head = part;
		else if (part.type == SkinPartType.Body)
			body = part;
		else
			legs = part;

		UpdateMeshes ();
	}

	public bool IsSkinSelected(RobotSkinPart part)
	{
		return PlayerPrefs.GetInt (SelectedKey (part.type), 0) == part.id;
	}

	/// <summary>
	/// Height of the robot: the three meshes' bounds stacked.
	/// </summary>
	public float GetSize()
	{
		return headMesh.mesh.bounds.size.y + bodyMesh.mesh.bounds.size.y + legsMesh.mesh.bounds.size.y;
	}

	string SelectedKey(SkinPartType type)
	{
		return "Selected" + type.ToString ();
	}

	void UpdateMeshes()
	{
		ShowPart (headMesh, head);
		ShowPart (bodyMesh, body);
		ShowPart (legsMesh, legs);
	}

	void ShowPart(MeshFilter filter, RobotSkinPart part)
	{
		filter.mesh = part.skinMesh;
		filter.GetComponent<MeshRenderer> ().material = part.normalMaterial;
	}
}
