// Stand-in for Unity's animation: Animation and AnimationState remember what plays (nothing moves);
// AnimationCurve evaluates for real, linearly between its keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		/// <summary>Seconds; 0 for a placeholder clip.</summary>
		public float length { get; internal set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>The state of the named clip (the scene's clips are not here, so each name gets one on first use).</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		/// <summary>True from Play until Stop.</summary>
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}
		public void Stop()
		{
			isPlaying = false;
			foreach (AnimationState s in states.Values) s.time = 0;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		/// <summary>The value at time: linear between neighbouring keys, held flat before the first and after the last.</summary>
		public float Evaluate(float time)
		{
			Keyframe[] k = keys.OrderBy(x => x.time).ToArray();
			if (k.Length == 0) return 0;
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (time <= k[i].time)
					return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
			return k[k.Length - 1].value;
		}
	}
}
