using UnityEngine;

// the Groundplane and Background is rescaled to fill more of the screen
// because pixels are rounded when they are shared between multiple shapes
// this prevents 1-pixel seams between two shapes
public class ResizePlane : MonoBehaviour
{		
	void Start () 
	{
		// Only x is widened, by screenRatio times 0.75; y is forced to 1 and z is kept.
		transform.localScale = new Vector3(SingletonMB<ScreenHelper>.Instance.screenRatio * 0.75f * transform.localScale.x, 1f, transform.localScale.z);
	}
}
