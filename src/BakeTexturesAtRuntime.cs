/*
 * Adds a button that builds texture atlases from the target's texture baker and times that step.
 * It then rebuilds the combined mesh of a child mesh baker from the new atlas results.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

public class BakeTexturesAtRuntime : MonoBehaviour
{
	public GameObject target;
	private float elapsedTime;
	
	void OnGUI()
	{
		GUILayout.Label( "Time to bake textures: " + elapsedTime );
		if (GUILayout.Button("Combine textures & build combined mesh"))
		{
			MB3_MeshBaker meshBaker = target.GetComponentInChildren<MB3_MeshBaker>();
			MB3_TextureBaker tb = target.GetComponent<MB3_TextureBaker>();
			tb.textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();	//we are creating it we need to add a resultMaterial
			tb.resultMaterial = new Material(Shader.Find("Diffuse"));
			float startTime = Time.realtimeSinceStartup;
			// Only atlas creation is timed; clearing and rebuilding the mesh afterwards are not
			// counted in elapsedTime.
			tb.CreateAtlases();
			elapsedTime = Time.realtimeSinceStartup - startTime;
			// The old combined mesh is cleared before the new bake results are assigned and the
			// objects are re-added.
			meshBaker.ClearMesh();
			meshBaker.textureBakeResults = tb.textureBakeResults;
			meshBaker.AddDeleteGameObjects( tb.GetObjectsToCombine().ToArray(), null, true );			
			meshBaker.Apply();
		}		
	}
}
