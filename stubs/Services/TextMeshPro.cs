// Stand-in for TextMeshPro's 3D text component: not the library, just what src/ calls (text, fontSize).
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text;
		public float fontSize;
	}
}
