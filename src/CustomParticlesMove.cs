/*
 * Bends a particle system's shape along a curve every frame. Each live particle's x position is
 * replaced by xCurve evaluated at its y.
 */
using UnityEngine;

public class CustomParticlesMove : MonoBehaviour
{
	public ParticleSystem pSystem;
	public AnimationCurve xCurve;

	ParticleSystem.Particle[] m_Particles;

	// Use this for initialization
	void Start ()
	{
		pSystem = GetComponent<ParticleSystem> ();
		if (m_Particles == null) {
			// The buffer is fixed at 200, so at most 200 particles are read and reshaped per
			// frame.
			m_Particles = new ParticleSystem.Particle[200];
		}
	}

	// Update is called once per frame
	void Update ()
	{
		MoveParticles ();
	}

	public void MoveParticles ()
	{
		int count = pSystem.GetParticles (m_Particles);
		for (int i = 0; i < count; i++) {
			Vector3 pos = m_Particles [i].position;
			pos.x = xCurve.Evaluate (pos.y);
			m_Particles [i].position = pos;
		}
		pSystem.SetParticles (m_Particles, count);
	}
}
