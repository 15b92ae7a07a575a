/*
 * Draws an on-screen note about baking scene meshes in place with a shared material, including the
 * uniform-scale need for dynamic batching.
 */
using UnityEngine;

public class MB_PrepareObjectsForDynamicBatchingDescription : MonoBehaviour
{
	void OnGUI()
	{
		// The verbatim string keeps its line breaks and leading spaces in the label.
		GUILayout.Label(
@"This scene creates a combined material and meshes with adjusted UVs so objects 
 can share a material and be batched by Unity's static/dynamic batching.
 Output has been set to 'bakeMeshAssetsInPlace' on the Mesh Baker
 Position, Scale and Rotation will be baked into meshes so place them appropriately.
 Dynamic batching requires objects with uniform scale. You can fix non-uniform scale here
 After baking you need to duplicate your source prefab assets and replace the  
 meshes and materials with the generated ones.
");
	}
}
