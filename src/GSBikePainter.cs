using UnityEngine;

public class GSBikePainter : MonoBehaviour
{
	public Renderer[] PartsToPaint;

	public void Paint(GSBikePaint bikePaint){
		foreach (MeshRenderer part in PartsToPaint){
			if (bikePaint){
				part.material = bikePaint.PaintMaterial;
			}
		}
	}

	public void Paint() {
		Paint(GSApp.GetPaintSource());
	}
}
