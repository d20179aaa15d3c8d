/*
 * Spawns a ball with a random material and rotation at a random x below the screen, pushes it up
 * past y 0, then pins it at y 0 until an upward swipe throws it. Each throw adds to
 * ColliderScript.tried and each basket adds to score. Once a thrown ball passes z 5 or leaves
 * view, a copy of it is spawned if the two counts match; otherwise the game ends, a higher score
 * is saved and the next tap reloads scene 0.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class BallBehaviour : MonoBehaviour {
	public float scaleA, zPos;
    public Material[] ballTextures;
	private Rigidbody rigidBody;
	/// <summary>
	/// shouldInstantiate lets each ball spawn at most one successor, from either Update or
	/// OnBecameInvisible.
	/// </summary>
	private bool hasAppeared, shouldInstantiate = true;
	private float maxHeight;
	private bool isBallReady,hasGameEnded;
	public GameObject scoreText,highScoreObj;
	Vector2 inTouch, fiTouch, difTouch, dif2Touch;
	public GameObject holder;
	int touchMoveCount;

	AudioSource hitSound, throwSound;

	void Start () {
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint (new Vector3 (0,0,6.33f));
		Vector3 bottomRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width,0,6.33f));
		Vector3 topRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width,Screen.height,6.33f));
		maxHeight = topRight.y / 10;


		// Ball size is the fraction scaleA of the screen's world width at that depth, e.g. width 5
		// and scaleA 0.2 give 1.
		float width = (bottomRight.x - bottomLeft.x) * scaleA;
		gameObject.GetComponent<Renderer>().material = ballTextures[Random.Range(0,ballTextures.Length)];
		transform.rotation = Random.rotation;
		rigidBody = GetComponent<Rigidbody> ();
		rigidBody.constraints = RigidbodyConstraints.FreezeAll;
		rigidBody.constraints = RigidbodyConstraints.None;
		transform.localScale = new Vector3 (width, width, width);
		transform.position = new Vector3 (Random.Range (width / 2 + bottomLeft.x, bottomRight.x - width / 2),-5 ,0);

		// Lets this ball score once in ColliderScript.
		ColliderScript.shouldAddScore = true;
		hitSound = holder.GetComponent<AudioSource> ();
		throwSound = GetComponent<AudioSource> ();

	}

	void Update () {
		if (!hasAppeared) {
			rigidBody.AddForce (new Vector3 (0,100,0));
			if (transform.position.y >= 0) {
				hasAppeared = true;
				rigidBody.velocity = new Vector3 (0, 0, 0);

			}
		}

		if (hasAppeared && !isBallReady) {
			// Once the ball falls back to 0 it is pinned there, and only then does it accept
			// swipes.
			if (transform.position.y <= 0) {
				transform.position = new Vector3 (transform.position.x, 0, 0);
				rigidBody.constraints = RigidbodyConstraints.FreezeAll;
				rigidBody.velocity = new Vector3 (0, 0, 0);

				transform.position = new Vector3 (transform.position.x, 0, 0);

				isBallReady = true;
			}
		}

		if (shouldInstantiate & transform.position.z>5) {
			shouldInstantiate = false;
			InstantiateObj ();
		}

		// Static counters survive a scene load, so they are zeroed before reloading.
		if (hasGameEnded) {
			if (Input.touchCount>0) {
				Touch touchActual = Input.GetTouch (0);
				if (touchActual.phase == TouchPhase.Ended) {
					ColliderScript.score = 0;
					ColliderScript.tried = 0;
					SceneManager.LoadScene (0);
				}
			}
		}

		if (isBallReady & Input.touchCount > 0 &!hasGameEnded) {
			Touch touchActual = Input.GetTouch (0);
			if (touchActual.phase == TouchPhase.Began) {
				inTouch = Input.GetTouch (0).position;
				difTouch = Vector2.zero;
				touchMoveCount = 0;
			}

			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				if (touchMoveCount < 10) {
					touchMoveCount++;
					fiTouch = Input.GetTouch (0).position;
					dif2Touch = fiTouch - inTouch;
					// difTouch follows the latest offset only while its sideways sign matches the
					// first one; e.g. +20 then -5 keeps +20.
					if (difTouch.x == 0) {
						difTouch = fiTouch - inTouch;
					} else if (dif2Touch.x > 0 && difTouch.x > 0) { 
						difTouch = fiTouch - inTouch;
					} else if (dif2Touch.x < 0 && difTouch.x < 0) {
						difTouch = fiTouch - inTouch;
					}
				}

			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					if (rigidBody.velocity.y == 0 && difTouch.y > 0) {
						float rotation = difTouch.x / difTouch.y;
						// The ratio 1.732 is tan 60 degrees, so swipes tilted more than 60 degrees
						// from vertical either way are ignored; for example x 100, y 50 gives 2 and does not
						// throw.
						if (Mathf.Abs (rotation) < 1.732) {
							rigidBody.constraints = RigidbodyConstraints.None;
							// For example, a ratio of 0.5 gives a sideways speed of 2, with fixed
							// speeds of 8.3 upward and 4 forward.
							rigidBody.velocity = new Vector3 (rotation*4 , 8.3f, 4);
							ColliderScript.tried ++;

							throwSound.Play ();
						}
					}
			}
		}
	}

	void InstantiateObj(){
		// Any miss makes tried and score differ, so no new ball appears.
		if (ColliderScript.tried != ColliderScript.score) {
			gameOver ();
			return;
		}
		Instantiate (gameObject);
	}

	void OnBecameInvisible(){
		if (shouldInstantiate) {
			shouldInstantiate = false;
			InstantiateObj ();
		}
		// After game over the ball is kept frozen rather than destroyed, since its Update handles
		// the restart tap.
		if (hasGameEnded) {
			rigidBody.constraints = RigidbodyConstraints.FreezeAll;
			return;
		}else{
			Destroy (this.gameObject);
		}
	}

	void gameOver(){
		hasGameEnded = true;
		scoreText.GetComponent<Text> ().fontSize = scoreText.GetComponent<Text> ().fontSize*2;
		scoreText.GetComponent<Text> ().color = Color.yellow;
		if (checkIfHighestScore ()) {
			highScoreObj.GetComponent<Text> ().text = "New High Score " + PlayerPrefs.GetInt ("aaa").ToString();
		}
	}

	bool checkIfHighestScore(){
		int highestScore = PlayerPrefs.GetInt("aaa");
		if (ColliderScript.score > highestScore) {
			PlayerPrefs.SetInt ("aaa", ColliderScript.score);
			return true;
		} else {
			return false;
		}
	}

	void OnCollisionEnter(Collision col){
		// Only collisions with objects whose names contain Cylinder play the hit sound.
		if (col.collider.name.Contains ("Cylinder")) {
			hitSound.Play ();
		}
	}
}
