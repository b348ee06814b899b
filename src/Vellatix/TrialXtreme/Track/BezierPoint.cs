/*
 * Sampled Bézier point holding segment, t, position, tangent and chord length from the previous
 * sample; normal crosses the tangent with +x, so a +z tangent gives +y.
 */
using UnityEngine;

namespace Vellatix.TrialXtreme.Track {
	
public partial class Bezier : MonoBehaviour {
	public class BezierPoint {
		public int segment;
		public float t;
		public Vector3 position;
		public Vector3 tangent;
		public float length;
			
		public Vector3 normal { get { return Vector3.Cross(tangent, Vector3.right).normalized; } } 
	}
}

} // namespace Vellatix.TrialXtreme.Track
