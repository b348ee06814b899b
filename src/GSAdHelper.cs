/*
 * Feeds queued ad image requests one at a time to GSAd.LoadTexture from a single coroutine,
 * waiting two seconds and forcing garbage collection after each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSAdHelper : MonoBehaviour {
	
	private static GSAdHelper instance;
	
	public static GSAdHelper Instance {
		get { 
			if(instance == null)
			{
				// Reuses an existing helper in the scene before creating one.
				instance = FindObjectOfType(typeof(GSAdHelper)) as GSAdHelper;
 				if(instance == null)
					instance = new GameObject("GSAdHelper").AddComponent<GSAdHelper>();
			}
			return instance; 
		}
	}
	
	void Awake() {
		DontDestroyOnLoad(this);
	}

	private bool isRunning = false;
	
	/// <summary>
	/// A stack, so the newest request loads first.
	/// </summary>
	private Stack<StringMaterialPair> parameters = new Stack<StringMaterialPair>();
	
	public void LoadTexture(string id, Material mat) {
		parameters.Push(new StringMaterialPair(id, mat));
		// Later calls only push, and the running coroutine drains them.
		if(!isRunning)
		  StartCoroutine(C_LoadingTextures());
	}
	
	IEnumerator C_LoadingTextures() {
		
		isRunning = true;
		
		while(parameters.Count!= 0) {
			StringMaterialPair imp = parameters.Pop();
			GSAd.LoadTexture(imp.Id, imp.Mat);
			
			yield return new WaitForSeconds(2);
			
			System.GC.Collect();
			
		}
		
		// Cleared once the stack is empty, so the next request starts a new coroutine.
		isRunning = false;
	}
	
	private struct StringMaterialPair {
		public string Id;
		public Material Mat;
		
		public StringMaterialPair(string id, Material mat) {
			this.Id = id;
			this.Mat = mat;
		}
	}
	
}
