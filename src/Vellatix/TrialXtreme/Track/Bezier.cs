/*
 * Stores a chain of cubic Bézier segments in local space, where segment i uses control points 3i
 * to 3i+3 and neighbouring segments share an end point. Evaluate underlies every other method. The
 * sampling methods step t by 0.01 and turn the curve into point lists by z advance, chord length,
 * turning angle or a caller-supplied test. SetPoint pins x to 0, so edited points lie in the local
 * y-z plane, and Clean respaces the points evenly along z.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Vellatix.TrialXtreme.Track {
	
public partial class Bezier : MonoBehaviour {
	public Vector3[] points;
	
	/// <summary>
	/// Bernstein form of a cubic; e.g. t = 0.5 weights the four points by 0.125, 0.375, 0.375 and
	/// 0.125. segment is not range-checked, so 3*segment+3 must be a valid index.
	/// </summary>
	public Vector3 Evaluate(int segment, float t) {
		int p = segment * 3;
		float o = 1 - t;
			
		return (o * o * o) * points[p    ]
			 +  3f * t * (o * o) * points[p + 1]
		     +  3f * (t * t) * o * points[p + 2]
		     + (t * t * t)       * points[p + 3]
			 ;
	}
	
	/// <summary>
	/// Control points are stored relative to this transform; GetPoint and SetPoint convert to and
	/// from world space.
	/// </summary>
	public Vector3 GetPoint(int index) { return transform.TransformPoint(points[index]); }
	
	public void SetPoint(int index, Vector3 val) {
		points[index] = transform.InverseTransformPoint(val);
		points[index].x = 0f;
	}

	/// <summary>
	/// Only the change in z counts toward minSegment, so a sample is added once the curve has
	/// advanced more than minSegment along z since the last one; each segment's start and end are
	/// always added, so a shared end point appears twice.
	/// </summary>
	public Vector3[] GetPoints(float minSegment) {
		List<Vector3> result = new List<Vector3>();
		
		// Counts whole segments: 7 points give segments 0 and 1, while 4, 5 or 6 points give only
		// segment 0, with leftover points ignored.
		for (int i = 0; i * 3 < points.Length - 3; i++) {
			float t = 0.01f;
			
			result.Add(Evaluate(i, 0f));
			
			float seg = 0f;
			
			for (; t < 0.99f; t += 0.01f) {
				var p    = Evaluate(i, t);
				var next = Evaluate(i, t + 0.01f);

				seg += next.z - p.z;
				
				if (seg > minSegment) {
					result.Add(next);

					seg = 0f;
				}
			}
			
			result.Add(Evaluate(i, 1f));		
		}
		
		return result.ToArray();
	}
	
	/// <summary>
	/// The tangent here is the raw difference over one 0.01 step and is not normalized, unlike the
	/// tangents from GetNext.
	/// </summary>
	public BezierPoint GetFirst() {
		return new BezierPoint() {
			position = Evaluate(0, 0f),
			tangent = Evaluate(0, 0.01f) - Evaluate(0, 0f),
		};
	}
	
	/// <summary>
	/// Walks forward from `from` in steps of 0.01, carrying overshoot into the next segment, until
	/// the straight-line distance from from.position exceeds distance. It returns null once past
	/// the last segment, and length holds that chord distance, not arc length.
	/// </summary>
	public BezierPoint GetNext(BezierPoint from, float distance) {
		int i = from.segment;
		float t = from.t;
		
		while (true) {
			t += 0.01f;
			if (t >= 1f) {
				i++;
				// Subtracting 1 rather than resetting keeps the step size: t = 0.995 becomes
				// 1.005, then segment i+1 at t = 0.005.
				t -= 1f;
				if (i * 3 >= points.Length - 3) return null;
			}
			
			var p = Evaluate(i, t);
			var prev = Evaluate(i, t - 0.01f);
			
			if ((p - from.position).magnitude > distance) {
				return new BezierPoint() {
					segment  = i,
					t        = t,
					position = p,
					tangent  = (p - prev).normalized,
					length   = (p - from.position).magnitude,
				};
			}
		}
	}
	
	/// <summary>
	/// Lazily yields the start point, then every sample for which condition(last yielded point,
	/// candidate position) is true, and finally the point at t = 1 of the last segment before
	/// stopping.
	/// </summary>
	public IEnumerable<BezierPoint> GetSpline(Func<BezierPoint, Vector3, bool> condition) {
		int i = 0;
		
		var current = Evaluate(i, 0.01f);
		
		var last = new BezierPoint() { 
			segment = i,
			position = Evaluate(i, 0f), 
			tangent = current - Evaluate(0, 0f),
		};
		
		yield return last;

		for (float t = 0.01f; t < 1f;) {			
			t += 0.01f;
			
			if (t >= 1f) {
			   i++;
			   t -= 1f;
			
				if (i * 3 >= points.Length - 3) {
					current = Evaluate(i - 1, 1f);
					
					var prev2 = Evaluate(i - 1, 0.99f);
					
					last = new BezierPoint() {
						segment = i - 1,
						t = 1f,
						position = current,
						tangent = (current - prev2).normalized,
						length = (current - last.position).magnitude
					};
					
					yield return last;
					
					break;
				}
			}
			
			current = Evaluate(i, t);

			var prev = Evaluate(i, t - 0.01f);
			
			if (condition(last, current)) {
				last = new BezierPoint() {
					segment = i,
					t = t,
					position = current,
					tangent = (current - prev).normalized,
					length = (current - last.position).magnitude
				};
				
				yield return last;
			}
		}
	}

	/// <summary>
	/// Emits a point when the candidate is farther than maxSegment from the last emitted point, or
	/// when its direction from that point departs from the last tangent by more than maxAngle
	/// degrees.
	/// </summary>
	public IEnumerable<BezierPoint> GetSpline2(float maxSegment, float maxAngle) {
		return GetSpline((p, c) => {
			float seg = (c - p.position).magnitude;
			
			float angle = Vector3.Angle(p.tangent, c - p.position);
			
			return seg > maxSegment || angle > maxAngle;
		});
	}
	
	/// <summary>
	/// Returns a flat array alternating position and unit direction, so element 2k is a point and
	/// element 2k+1 its direction.
	/// </summary>
	public Vector3[] GetSpline2(float minSegment) {
		List<Vector3> result = new List<Vector3>();
		
		for (int i = 0; i * 3 < points.Length - 3; i++) {
			float t = 0.01f;
			
			result.Add(Evaluate(i, 0f));
			result.Add((Evaluate(i, 0.01f) - Evaluate(i, 0f)).normalized);
			
			float seg = 0f;
			float angle = 0f;
			
			for (; t < 0.99f; t += 0.01f) {
				var prev = Evaluate(i, t-.01f);
				var p    = Evaluate(i, t);
				var next = Evaluate(i, t + 0.01f);
				
				seg += (next-p).magnitude;
				// 180 minus the angle between the backward and forward chords is the turn at p: 0
				// on a straight line, growing as the curve bends. A point is emitted after 10
				// degrees of accumulated turn, or after 5 degrees once the summed length exceeds
				// minSegment.
				angle += 180f - Vector3.Angle(prev - p, next - p);
				
				if ((angle > 5f && seg > minSegment) || angle > 10f) {
					result.Add(next);
					result.Add((next - p).normalized);
					
					angle = 0;
					seg = 0;
				}
			}
			
			result.Add(Evaluate(i, 1f));
			result.Add((Evaluate(i, 1f) - Evaluate(i, 0.99f)).normalized);
		}
		
		return result.ToArray();
	}

	/// <summary>
	/// Draws a red reference line along the local z axis, reaching 10 units past the first and last
	/// points, then each segment as yellow chords 0.05 apart in t.
	/// </summary>
	public void OnDrawGizmos() {
		Gizmos.color = Color.red;
		
		if (points != null) {
			if (points.Length > 3) {
				Gizmos.DrawLine(
					transform.TransformPoint(new Vector3(0f, 0f, points[0].z - 10)),
					transform.TransformPoint(new Vector3(0f, 0f, points[points.Length-1].z + 10))
				);
				
				Gizmos.color = Color.yellow;
					
				for (int i = 0; i * 3 < points.Length - 3; i++) {
						
					float t = 0f;
						
					for (float j = 0.05f; j < 1f; j += 0.05f) {
						Gizmos.DrawLine(transform.TransformPoint(Evaluate(i, t)), transform.TransformPoint(Evaluate(i, j)));
					
						t += 0.05f;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the curve with evenly spaced points on a line: every point takes points[0]'s x and
	/// y, and z steps evenly from the first z to the last; e.g. 4 points with end z values 0 and 30
	/// become z 0, 10, 20, 30.
	/// </summary>
	public void Clean() {
		float step = (points[points.Length - 1].z - points[0].z) / (points.Length - 1);
		for (int i = 1; i < points.Length; i++) {
			points[i] = points[i - 1] + new Vector3(0f, 0f, step);
		}
	}
}

} // namespace Vellatix.TrialXtreme.Track
