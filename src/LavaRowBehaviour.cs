using UnityEngine;

public class LavaRowBehaviour : MonoBehaviour
{
	// Muted by TrapBehaviour.SilentTrap beside the row's own source.
	public AudioSource plataformsAudio;
}
