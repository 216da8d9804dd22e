/*
 * A level's reflector; Die destroys its whole GameObject.
 */
using UnityEngine;

public class Reflector : MonoBehaviour
{
	public void Die()
	{
		Destroy(gameObject);
	}
}
