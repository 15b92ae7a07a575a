/*
 * Draws an on-screen label explaining how the scene bakes prefab assets into a shared material and
 * UV-adjusted meshes for batching.
 */
using UnityEngine;

public class MB_BatchPrepareObjectsForDynamicBatchingDescription : MonoBehaviour
{
	void OnGUI()
	{
		GUILayout.Label(
@"This scene is set up to create a combined material and meshes with adjusted UVs so 
 objects can share a material and be batched by Unity's static/dynamic batching.
 This scene has added a BatchPrefabBaker component to a Mesh and Material Baker which 
  can bake many prefabs (each of which can have several renderers) in one click.
 The batching tool accepts prefab assets instead of scene objects. 
");
	}	
}
