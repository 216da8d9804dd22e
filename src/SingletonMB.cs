using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance returns the scene's T, or makes a GameObject holding one,
/// kept across level loads.
/// </summary>
public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(instance.gameObject);
				}
			}
			return instance;
		}
	}
}
