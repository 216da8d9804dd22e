using UnityEngine;

/// <summary>
/// The clips of the "SoundLibrary" prefab.
/// </summary>
public class SoundLIB : MonoBehaviour
{
	public AudioClip hitSound;
	public AudioClip detonatorBurstSound;
	public AudioClip projectileDieSound;
	public AudioClip portalCreatedSound;
	public AudioClip portalDeletedSound;
}
