// Stand-in for the Mesh Baker asset (namespace DigitalOpus.MB.Core): only the members that
// BakeTexturesAtRuntime calls. It lays textures side by side into an atlas and keeps one combined
// object; no meshes or pixels are made.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	/// <summary>
	/// What a bake made: the atlas material, and each source material with its place in the atlas.
	/// </summary>
	public class MB2_TextureBakeResults : ScriptableObject
	{
		public Material resultMaterial;
		public List<Material> materials = new List<Material> ();
		public List<Rect> atlasRects = new List<Rect> ();
	}

	public class MB3_TextureBaker : MonoBehaviour
	{
		public MB2_TextureBakeResults textureBakeResults;
		public Material resultMaterial;
		public List<GameObject> objectsToCombine = new List<GameObject> ();

		public List<GameObject> GetObjectsToCombine ()
		{
			return objectsToCombine;
		}

		// The atlas is as wide as the textures together and as high as the highest.
		public void CreateAtlases ()
		{
			int width = 0, height = 0;
			foreach (GameObject go in objectsToCombine) {
				Material material = go.GetComponent<Renderer> ().sharedMaterial;
				Texture texture = material.mainTexture;
				textureBakeResults.materials.Add (material);
				textureBakeResults.atlasRects.Add (new Rect (width, 0, texture.width, texture.height));
				width += texture.width;
				height = (int)Mathf.Max (height, texture.height);
			}
			resultMaterial.mainTexture = new Texture2D (width, height);
			textureBakeResults.resultMaterial = resultMaterial;
		}
	}

	public class MB3_MeshBaker : MonoBehaviour
	{
		public MB2_TextureBakeResults textureBakeResults;
		public List<GameObject> combinedObjects = new List<GameObject> ();

		public void ClearMesh ()
		{
			combinedObjects.Clear ();
		}

		public void AddDeleteGameObjects (GameObject[] add, GameObject[] delete, bool disableRendererInSource)
		{
			foreach (GameObject go in delete ?? new GameObject[0])
				combinedObjects.Remove (go);
			foreach (GameObject go in add ?? new GameObject[0]) {
				combinedObjects.Add (go);
				if (disableRendererInSource)
					go.GetComponent<Renderer> ().enabled = false;
			}
		}

		// Builds, or rebuilds, the one combined object under this baker.
		public void Apply ()
		{
			Transform combined = transform.Find ("CombinedMesh");
			if (combined == null) {
				combined = new GameObject ("CombinedMesh", typeof(Renderer)).transform;
				combined.SetParent (transform, false);
			}
			combined.GetComponent<Renderer> ().sharedMaterial = textureBakeResults.resultMaterial;
			Debug.Log ("MB3_MeshBaker: combined " + combinedObjects.Count + " objects with " + textureBakeResults.resultMaterial.mainTexture.width + "x" + textureBakeResults.resultMaterial.mainTexture.height + " atlas");
		}
	}
}
