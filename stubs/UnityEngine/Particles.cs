// Stand-in for Unity's particles: ParticleEmitter/ParticleAnimator (legacy) and ParticleSystem as data
// holders. Nothing is drawn; an emitter only keeps when its last particle dies, so that autodestruct
// removes the object then.

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		const float energy = 3f; // particle lifetime, Unity's default
		bool emitting;
		float lastDeath = -1f;

		public bool emit
		{
			get { return emitting; }
			set
			{
				if (emitting && !value) lastDeath = Time.time + energy;
				emitting = value;
				CheckAutodestruct();
			}
		}
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }

		/// <summary>A burst of particles, which live for their lifetime.</summary>
		public void Emit()
		{
			lastDeath = Time.time + energy;
			CheckAutodestruct();
		}

		/// <summary>With autodestruct on and emission off, the object goes once its last particle has died.</summary>
		internal void CheckAutodestruct()
		{
			ParticleAnimator animator = GetComponent<ParticleAnimator>();
			if (!emitting && lastDeath >= 0 && animator && animator.autodestruct)
				Destroy(gameObject, Mathf.Max(0f, lastDeath - Time.time));
		}
	}

	public class ParticleAnimator : Component
	{
		Color[] colors = { Color.white, Color.white, Color.white, Color.white, Color.white };
		bool destruct;

		/// <summary>The five colours over a particle's life; like Unity, reads and writes copy the array.</summary>
		public Color[] colorAnimation
		{
			get { return (Color[])colors.Clone(); }
			set { colors = (Color[])value.Clone(); }
		}
		public bool autodestruct
		{
			get { return destruct; }
			set
			{
				destruct = value;
				GetComponent<ParticleEmitter>()?.CheckAutodestruct();
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed { get; set; } = 5f;
		/// <summary>True from Play until Stop.</summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		// Particles are only drawn, so a burst or a clear leaves nothing to keep.
		public void Emit(int count) { }
		public void Clear() { }
	}
}
