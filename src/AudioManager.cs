/*
 * Each method hands one clip of the SoundLIB in the static soundLib to
 * AudioSource.PlayClipAtPoint, which plays it once at the given world point and volume. The
 * instance itself comes from SingletonMB.
 */
using UnityEngine;

public class AudioManager : SingletonMB<AudioManager>
{
	public static SoundLIB soundLib;

	public void PlayHitSound(Vector3 _position, float _volume)
	{
		AudioSource.PlayClipAtPoint(soundLib.hitSound, _position, _volume);
	}

	public void PlayDetonatorBurstSound(Vector3 _position, float _volume)
	{
		AudioSource.PlayClipAtPoint(soundLib.detonatorBurstSound, _position, _volume);
	}

	public void PlayProjectileDieSound(Vector3 _position, float _volume)
	{
		AudioSource.PlayClipAtPoint(soundLib.projectileDieSound, _position, _volume);
	}

	public void PlayPortalCreatedSound(Vector3 _position, float _volume)
	{
		AudioSource.PlayClipAtPoint(soundLib.portalCreatedSound, _position, _volume);
	}

	public void PlayPortalDeletedSound(Vector3 _position, float _volume)
	{
		AudioSource.PlayClipAtPoint(soundLib.portalDeletedSound, _position, _volume);
	}
}
