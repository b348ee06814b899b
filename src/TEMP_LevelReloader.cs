/*
 * Each press of the R key reloads the current scene; GetKeyDown fires once per press.
 */
using UnityEngine;

public class TEMP_LevelReloader : MonoBehaviour
{
	private void Update ()
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	} //end Update
}
