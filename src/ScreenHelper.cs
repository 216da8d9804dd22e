using UnityEngine;

/// <summary>
/// The level lies on the x/z plane in pixels of a 768-high design; the orthographic camera looks
/// down on it and shows that height whatever the screen.
/// </summary>
public class ScreenHelper : SingletonMB<ScreenHelper>
{
	public float CAMERA_SIZE = 384;

	public float screenRatio
	{
		get { return (float)Screen.width / Screen.height; }
	}

	public float cameraSize
	{
		get
		{
			Camera cam = Camera.main;
			cam.orthographic = true;
			cam.orthographicSize = CAMERA_SIZE;
			cam.transform.position = new Vector3(screenRatio * CAMERA_SIZE, cam.transform.position.y, CAMERA_SIZE);
			return cam.orthographicSize;
		}
	}

	// 4:3-like screens, as ObstacleMain reads a ratio of at most 1.6.
	public bool isIpad
	{
		get { return screenRatio <= 1.6f; }
	}

	public bool isRetina
	{
		get { return Screen.height >= 4 * CAMERA_SIZE; }
	}

	public float gameSpaceUnit
	{
		get { return 2 * CAMERA_SIZE / Screen.height; }
	}

	public float screenDiagonalSquared
	{
		get
		{
			float width = 2 * CAMERA_SIZE * screenRatio;
			float height = 2 * CAMERA_SIZE;
			return width * width + height * height;
		}
	}

	public bool IsOnScreen(Vector3 _position)
	{
		return _position.x >= 0 && _position.x <= 2 * CAMERA_SIZE * screenRatio && _position.z >= 0 && _position.z <= 2 * CAMERA_SIZE;
	}
}
