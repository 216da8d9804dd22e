using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses despawned instances of the prefabs in Resources instead of making new ones.
/// </summary>
public class PoolManager
{
	static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public static GameObject Spawn(string _name)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(_name, out pool))
		{
			pool = new List<GameObject>();
			pools[_name] = pool;
		}

		// Instances destroyed by a level load are dropped.
		pool.RemoveAll(go => go == null);

		GameObject spawned = pool.Find(go => !go.activeSelf);
		if (spawned == null)
		{
			spawned = (GameObject)Object.Instantiate(Resources.Load(_name));
			spawned.name = _name;
			pool.Add(spawned);
		}
		spawned.SetActive(true);
		return spawned;
	}

	public static void Despawn(GameObject _go)
	{
		_go.SetActive(false);
	}
}
