/*
 * Asset holding a 2D outline as an array of points.
 */
using UnityEngine;

namespace Vellatix.TrialXtreme {
public class Contour2D : ScriptableObject {
	public Vector2[] points;
}
} // namespace Vellatix.TrialXtreme
