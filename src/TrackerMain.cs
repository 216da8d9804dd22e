/*
 * Starts the tracker manager singleton when this component starts.
 */
using UnityEngine;

public class TrackerMain : MonoBehaviour
{
 
	void Start()
	{
		TrackerManager.Instance.Init();
	}

	void Update()
	{
	}	
}
