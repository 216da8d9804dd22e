/*
 * Snaps a drawn gesture's coordinates toward a grid of GRID_WIDTH by GRID_HEIGHT cells, and can
 * lay out or toggle marker objects on that grid. Awake clamps both cell sizes to at least 6.
 * AlignGesture changes the gesture's gVectors in place and handles x and y separately.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapMatrix : SingletonMB<SnapMatrix> 
{
	
	public GameObject marker;
	public GameObject markerBlue;

	public float GRID_WIDTH = 12f; 	// Min: 6f
	public float GRID_HEIGHT = 12f; // Min: 6f

	private List<GameObject> GridSpheres;
	private bool showingGrid;
	public bool useAlign = true;

	
	void Awake() 
	{
		if (GRID_WIDTH < 6f){
			GRID_WIDTH = 6f;
		}
		if (GRID_HEIGHT < 6f){
			GRID_HEIGHT = 6f;
		}
	}
	
	void Update() 
	{		
	}

	private void ShowGrid()
	{
		if(GridSpheres == null)
		{
			GridSpheres = new List<GameObject>();
			// The markers are built on the first call only; later calls toggle the same objects.
			// Screen x and y are placed on world X and Z at height 3.
			for(float i = 0; i <= Screen.width; i += GRID_WIDTH ) 
			{
				for(float j = 0; j <= Screen.height; j += GRID_HEIGHT ) 
				{
					GridSpheres.Add(Instantiate(marker, new Vector3(i,3f,j), Quaternion.identity) as GameObject);
				}
			}
			
			showingGrid = true;
		}
		else
		{
			if(!showingGrid)
			{
				foreach(GameObject go in GridSpheres)
					go.SetActiveRecursively(true);
				
				showingGrid = true;
			}
			else
			{
				foreach(GameObject go in GridSpheres)
					go.SetActiveRecursively(false);
				
				showingGrid = false;
			}
		}

	}

	
	public void SetMarker(Vector3 pos)
	{
		Instantiate(markerBlue, pos, Quaternion.identity);
	}


	public void AlignGesture(Gesture gesture, Vector2 _currentHeadPosition)
	{
		if (useAlign == false){
			return;
		}
		Vector2 gestureStartPoint = gesture.GetGestureSize(false);	// x = X point, y = Y point
		Vector2 gestureSize = gesture.GetGestureSize(true);			// x = Width, y = Height

		// Gestures narrower or shorter than 1.5 cells are left unchanged. Both checks use
		// GRID_WIDTH, so with a width of 12, a height of 18 or less returns here.
		if (gestureSize.y <= GRID_WIDTH*1.5f || gestureSize.x <= GRID_WIDTH*1.5f){
			// No adjustments needed.
			return;
		}

		Vector2 gestureBestScaleFit = Vector2.zero;
		Vector2 scaleRatio = Vector2.zero;
		
		// X:
		if (Mathf.Abs(gestureStartPoint.x) == 0f){ 	// Special case
			scaleRatio.x = 1f;
		}
		else if (Mathf.Abs(gestureStartPoint.x) < GRID_WIDTH){
			// For a start offset under one cell, each coordinate is shifted by its own magnitude
			// times -start/size. Example: start 4 and width 40 give a ratio of -0.1, so x 20
			// becomes 18 and x -20 becomes -22.
			scaleRatio.x = -gestureStartPoint.x / gestureSize.x;

			for(int ix = 0; ix < gesture.vecCount; ix++){
				gesture.gVectors[ix].x += scaleRatio.x * Mathf.Abs(gesture.gVectors[ix].x);
			}
		}
		else {
			// X-offset is bigger than 1 GRID-step
			gestureBestScaleFit.x = Mathf.Round(gestureStartPoint.x / GRID_WIDTH) * GRID_WIDTH;
			// The start offset is rounded to the nearest cell multiple, and every x is scaled by
			// the same factor. Example: start 40 with cell 12 rounds to 36, which gives 0.9, so x
			// 40 becomes 36.
			scaleRatio.x = gestureBestScaleFit.x / gestureStartPoint.x;

			for(int ix = 0; ix < gesture.vecCount; ix++){
				gesture.gVectors[ix].x *= scaleRatio.x;
			}
		}

		// Y:
		if (Mathf.Abs(gestureStartPoint.y) == 0f){ 	// Special case
			scaleRatio.y = 1f;
		}
		else if (Mathf.Abs(gestureStartPoint.y) < GRID_HEIGHT){
			scaleRatio.y = -gestureStartPoint.y / gestureSize.y;
			
			for(int ix = 0; ix < gesture.vecCount; ix++){
				gesture.gVectors[ix].y += scaleRatio.y * Mathf.Abs(gesture.gVectors[ix].y);
			}
		}
		else {
			// Y-offset is bigger than 1 GRID-step
			gestureBestScaleFit.y = Mathf.Round(gestureStartPoint.y / GRID_HEIGHT) * GRID_HEIGHT;
			scaleRatio.y = gestureBestScaleFit.y / gestureStartPoint.y;
			
			for(int ix = 0; ix < gesture.vecCount; ix++){
				gesture.gVectors[ix].y *= scaleRatio.y;
			}
		}
	}

	/// <summary>
	/// Zero matches either sign, because the product is then 0.
	/// </summary>
	private bool SameSign(float a, float b)
	{
		return a * b >= 0f;
	}
}
