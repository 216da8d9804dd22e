using UnityEngine;

/// <summary>
/// Snaps the attached tk2d sprite to pixel size once at start.
/// </summary>
public class MakePixelPerfekt : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<tk2dSprite> ().MakePixelPerfect ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
