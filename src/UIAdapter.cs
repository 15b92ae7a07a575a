/*
 * Scales each direct child of this RectTransform by screen width over uiDesignWidth, times
 * lowResFactor below 500 pixels wide.
 */
using UnityEngine;

public class UIAdapter : MonoBehaviour {
	public float uiDesignWidth = 1280;
	public float lowResFactor = 1;

	void Start () {

		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		// For example, a 640-wide screen with a design width of 1280 gives 0.5, which multiplies
		// each child's current scale.
		float scale = Screen.width/uiDesignWidth;
		
		if (Screen.width<500)
		{
			scale*=lowResFactor;
		}
		
		foreach (RectTransform child in rectTransform)
		{
			Vector3 scaleFactor = child.localScale;
				
			child.localScale = new Vector3(scaleFactor.x*scale, scaleFactor.y*scale, scaleFactor.z*scale);
		}
	
	}
}
