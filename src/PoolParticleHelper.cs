using UnityEngine;

/// <summary>
/// Drives the ParticleSystem of a pooled effect.
/// </summary>
public class PoolParticleHelper : MonoBehaviour
{
	public void Play()
	{
		GetComponent<ParticleSystem>().Play();
	}

	// Stops and clears the particles already out.
	public void Stop()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		ps.Stop();
		ps.Clear();
	}

	// Stops emitting; the particles already out live on.
	public void StopEmitting()
	{
		GetComponent<ParticleSystem>().Stop();
	}
}
