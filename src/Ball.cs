/**
 * @file Ball.cs
 */
#region Using declarations
using UnityEngine;
#endregion

/**<summary>Handles Ball.</summary>
 */
public class Ball : MonoBehaviour {

}
