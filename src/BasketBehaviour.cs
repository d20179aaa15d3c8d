/*
 * Reverses the shared ColliderScript velocity each time this object leaves the camera's view.
 */
using UnityEngine;

public class BasketBehaviour : MonoBehaviour {

    public GameObject basketHolder;
    private Rigidbody rigidBody;

    void Start () {
		rigidBody = basketHolder.GetComponent<Rigidbody> ();
	}

	void Update () {
	}

	void OnBecameInvisible(){
		ColliderScript.velocity *= -1;
	}
}
