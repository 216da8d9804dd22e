/*
 * A projectile from the pool, fired by a DetonatorGunMain. Fire places it at the gun, applies an
 * impulse, turns on its trigger and renderer, and starts watching for it to leave the screen.
 * Hitting a collectible or another detonator ends it through Die, which resets it and tells the
 * gun through ProjectileDeadHandler; obstacle hits do nothing. Awake sizes the sprite and collider
 * for the device and leaves it inactive.
 */
using UnityEngine;

public class DetonatorProjectileMain : MonoBehaviour {
 
    private Vector3 startPosition;

    DetonatorGunMain myGun;
    
    tk2dSprite frontCircle;

    bool isActive;

    void Awake()
    {
        isActive = false;
        // Clears any motion left over, so the object is still while it waits in the pool.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        transform.collider.enabled = false;

        frontCircle = transform.GetComponent<tk2dSprite>();

        float scl;
        // The collider radius is set together with the sprite for each device, so the trigger
        // matches the drawn size.
        if (ScreenHelper.Instance.isIpad)
        {
            if (ScreenHelper.Instance.isRetina)
            {
                frontCircle.SetSprite("CircleWhite_32");
                (transform.collider as SphereCollider).radius = 15;
            }
            else
            {
                frontCircle.SetSprite("CircleWhite_18");
                (transform.collider as SphereCollider).radius = 8;
            }
            scl = ScreenHelper.Instance.gameSpaceUnit;
        }
        else
        {
            if (ScreenHelper.Instance.isRetina)
            {
                frontCircle.SetSprite("CircleWhite_24");
               (transform.collider as SphereCollider).radius = 11;

            }
            else
            {
                frontCircle.SetSprite("CircleWhite_18");
               (transform.collider as SphereCollider).radius = 8;
            }
            scl = 1;
        }
        frontCircle.scale = new Vector3(scl, scl, scl);


    }

    System.Collections.IEnumerator DieWhenOffScreen()
    {
        // The loop ends once Reset clears isActive, so Die runs at most once per flight from here.
        while (isActive)
        {
            if (!ScreenHelper.Instance.IsOnScreen(transform.position))
            {
                print("Offscreen");
                Die();
            }
            yield return null;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Collectible")
          {
            CollectibleHitHandler();
          }
          else if (other.tag == "Obstacle")
            {
                ObstacleHitHandler();
            }
            else if (other.tag == "Detonator" && myGun.transform.parent != other.transform)
            {
                DetonatorHitHandler();
            }
    }

    void CollectibleHitHandler()
    {
        Die();
    }

    void ObstacleHitHandler()
    {
    }

    void DetonatorHitHandler()
    {
        Die();
    }

    public void Fire(DetonatorGunMain _myGun, Vector3 _force)
    {
        isActive = true;
        myGun = _myGun;
        transform.position = myGun.transform.position;

        // Speed is cleared before the impulse, so a reused projectile keeps none of its old
        // motion.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        rigidbody.AddForce(_force, ForceMode.Impulse);

        transform.collider.enabled = true;
        transform.renderer.enabled = true;

        StartCoroutine(DieWhenOffScreen());
    }

    public void SetColor(Color _clr)
    {
        frontCircle.color = _clr;
    }

    /// <summary>
    /// Only stops and hides the projectile; DetonatorGunMain.Reset returns it to the pool.
    /// </summary>
    public void Reset()
    {
      isActive = false;
      rigidbody.velocity = Vector3.zero;
      rigidbody.angularVelocity = Vector3.zero;
      transform.renderer.enabled = false;
      transform.collider.enabled = false;
    }

    /// <summary>
    /// Needs myGun, which Fire sets.
    /// </summary>
    public void Die()
    {
        Reset();
        myGun.ProjectileDeadHandler();
    }


}
