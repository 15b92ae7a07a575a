/*
 * Public hooks that deactivate this GameObject or call StopPlayback on its Animator.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour {

	public void Deactivate(){
		gameObject.SetActive (false);
	}

	public void StopAnimation(){
		Animator anim = gameObject.GetComponent<Animator>();
		anim.StopPlayback ();
	}

}
