/*
 * Applies one paint material to every listed renderer. The parameterless overload takes its paint
 * from GSApp.GetPaintSource().
 */
using UnityEngine;

public class GSBikePainter : MonoBehaviour
{
	public Renderer[] PartsToPaint;

	public void Paint(GSBikePaint bikePaint){
		foreach (Renderer part in PartsToPaint){
			// A null or destroyed paint leaves every renderer unchanged.
			if (bikePaint){
				part.material = bikePaint.PaintMaterial;
			}
		}
	}

	public void Paint() {
		Paint(GSApp.GetPaintSource());
	}
}
