/*
 * Marks a decoration object with a blockSize, the only data it carries.
 */
using UnityEngine;

public class DecorationItem : MonoBehaviour
{
	public int blockSize;
}
