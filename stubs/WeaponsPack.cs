// Stand-in for the weapons asset pack (csGun, csLaserFireController and the projectile scripts):
// the gun fires its bullet prefab, counts the shots and reloads; the projectiles hold their hit
// values.
using UnityEngine;

public class csGun : MonoBehaviour
{
	const float BulletSpeed = 50f;

	public Transform Bullet;
	public int BulletAmmo;
	public int MaxBulletAmmo = 10;
	public float ReloadDelay;
	public float MaxReloadDelayTime = 2f;
	public bool isPooling;
	public Transform[] pooledBullets;

	/// <summary>One shot from the muzzle, unless the gun is reloading; the last round starts the reload.</summary>
	public void WeaponFire()
	{
		if (ReloadDelay > 0f || BulletAmmo >= MaxBulletAmmo)
			return;
		Transform shot;
		if (isPooling && pooledBullets != null && pooledBullets.Length > 0)
		{
			shot = pooledBullets[BulletAmmo % pooledBullets.Length];
			shot.parent = null;
			shot.position = transform.position;
			shot.rotation = transform.rotation;
			shot.gameObject.SetActive(true);
		}
		else
		{
			shot = Instantiate(Bullet, transform.position, transform.rotation);
			Destroy(shot.gameObject, 2f);
		}
		Rigidbody body = shot.GetComponent<Rigidbody>();
		if (body)
		{
			body.isKinematic = false;
			body.velocity = transform.forward * BulletSpeed;
		}
		BulletAmmo++;
		if (BulletAmmo >= MaxBulletAmmo)
			ReloadDelay = MaxReloadDelayTime;
	}

	void Update()
	{
		if (ReloadDelay > 0f)
		{
			ReloadDelay -= Time.deltaTime;
			if (ReloadDelay <= 0f)
			{
				ReloadDelay = 0f;
				BulletAmmo = 0;
			}
		}
	}
}

public class csLaserFireController : MonoBehaviour
{
	public bool firing;
	public csLaser_ContinueFiring[] ContinueLaser = new csLaser_ContinueFiring[0];
}

public class csGunBullet : MonoBehaviour
{
	public float RigidBodyHitForce = 10f;
	public float RigidBodyHitRadious = 1f;
}

public class csGuidedMissile : MonoBehaviour
{
	public float RigidBodyHitForce = 10f;
	public float RigidBodyHitRadious = 1f;
}

public class csLaser_OnceFiring : MonoBehaviour
{
	public float RigidBodyHitForce = 10f;
	public float RigidbodyHitRadious = 1f;
	public float MaxLength = 20f;
}

public class csLaser_ContinueFiring : MonoBehaviour
{
	public float RigidBodyHitForce = 10f;
	public float RigidbodyHitRadious = 1f;
	public float MaxLength = 20f;
}
