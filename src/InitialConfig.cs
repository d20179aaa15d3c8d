/*
 * Places and scales this object from screen fractions: xPos and yPos pick a screen point at depth
 * zPosition, while scaleX and scaleY scale it by the world width and half the world height there.
 */
using UnityEngine;

public class InitialConfig : MonoBehaviour {



	public float xPos, yPos, zPosition,scaleX,scaleY;
	private Vector3 localScale;

	private float screenHeight;

	void Start () {
		screenHeight = Screen.height;

		// The object named Cylinder (2) is raised by 0.01 of screen height per threshold it
		// passes; e.g. ratio 1.15 passes two checks, adding 0.02.
		if (gameObject.name.Contains("Cylinder (2)")) {

			float ratio = (1.0f*Screen.height) / (Screen.width);
			if (ratio <= 1.5f) {
				yPos = yPos + 0.01f;
			}

			if (ratio < 1.2) {
				yPos = yPos + 0.01f;
			}

			if (ratio < 1.1) {
				yPos = yPos + 0.01f;
			}
				

		}


		Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * xPos,screenHeight * yPos,zPosition));
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint (new Vector3 (0,0,zPosition));
		Vector3 bottomRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width,0,zPosition));
		Vector3 topLeft = Camera.main.ScreenToWorldPoint (new Vector3 (0,screenHeight,zPosition));
		transform.localScale = new Vector3 (scaleX * (bottomRight.x - bottomLeft.x), scaleY * (topLeft.y - bottomLeft.y)/2, scaleX*(bottomRight.x - bottomLeft.x)) ;
		transform.position = screenPosition;

	}

	void Update () {
		
	}
}
