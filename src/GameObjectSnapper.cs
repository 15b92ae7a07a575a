using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class GameObjectSnapper : MonoBehaviour {

	public AudioClip snapSound;

	public GameObject snappingGameObject;
	public ParticleSystem emitter;

	void Start(){
		//The hook emitter
		emitter = GameObject.Find ("snap_emitter").GetComponent<ParticleSystem>();
	}

	//Get's fired when snapper get's free from pivot point
	void OnCollisionExit (Collision collisionInfo) {
		
		//wait for rear wheel to hit the ground
		if (collisionInfo.transform.tag == "rear_wheel") {
			
			if (emitter != null) {
				emitter.transform.position = snappingGameObject.transform.position;
				// 70 particles are emitted at the snapped object's position before that object is
				// hidden.
				emitter.Emit (70);
			}

			//Disable the snapper collider
			GetComponent<Collider> ().enabled = false;
			GetComponent<AudioSource> ().PlayOneShot (snapSound);

			snappingGameObject.SetActive (false);
		}

	}
}
