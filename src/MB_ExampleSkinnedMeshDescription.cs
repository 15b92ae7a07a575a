/*
 * Draws an on-screen note explaining that the scene's mesh objects were baked into one skinned
 * mesh, with each source object acting as a bone.
 */
using UnityEngine;

public class MB_ExampleSkinnedMeshDescription : MonoBehaviour
{
	void OnGUI()
	{
		// OnGUI can run several times a frame, so the label is laid out again on each GUI event.
		GUILayout.Label(
@"Mesh Renderer objects have been baked into a skinned mesh. Each source object
 is still in the scene (with renderer disabled) and becomes a bone. Any scripts, animations,
 or physics that affect the invisible source objects will be visible in the
Skinned Mesh. This approach is more efficient than either dynamic batching or updating every frame 
 for many small objects that constantly and independently move. 
 With this approach pay attention to the SkinnedMeshRenderer Bounds and Animation Culling
settings. You may need to write your own script to manage/update these or your object may vanish or stop animating.
 You can update the combined mesh at runtime as objects are added and deleted from the scene.");
	}
}
