/*
 * Picks a random background color from the array at scene start.
 */
using UnityEngine;

public class CameraBehavour : MonoBehaviour {
	public Color[] color;
	void Start () {
		Camera.main.backgroundColor =  color[Random.Range(0, color.Length)];

	}

	void Update () {
		
	}
}
