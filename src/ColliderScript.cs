/*
 * Counts baskets: a ball entering this trigger scores once per ball, updates the score text and
 * plays a sound, while FixedUpdate drives the holder with the shared velocity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColliderScript : MonoBehaviour {

	public Text iscore;
	public GameObject holder;
	public static int score, tried;
	Rigidbody rigidBody;

	public static bool shouldAddScore;
	public static Vector3 velocity;

	void Start () {
		iscore.text = "0";
		iscore.fontSize = Screen.height / 10;
		rigidBody = holder.GetComponent<Rigidbody> ();
		velocity = Vector3.zero;
	}

	void FixedUpdate(){
		rigidBody.velocity = velocity;
	}

	void OnTriggerEnter(Collider collision) {

		if (collision.name.Contains ("Sphere") && shouldAddScore) {
			shouldAddScore = false;
			score++;
			GetComponent<AudioSource> ().Play ();
			iscore.text = "" + score;

			if (score >=10 && Mathf.Abs(velocity.x)<=4) {
				if (velocity.x > 0) {
					// Speed is score over 20 with the sign kept; at score 10 with x 0 it becomes
					// -0.5.
					velocity.x = int.Parse (iscore.text) / 20f;
				} else {
					velocity.x = -int.Parse (iscore.text) / 20f;
				}
			}
		}
	}
}
