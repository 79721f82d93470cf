/*
 * Runs the vehicle's weapon during gameplay and applies the stored upgrade values to it. Start
 * records the scene index and begins a short delayed lookup that finds the turret and either a gun
 * or a continuous laser on tagged objects, then reads the upgrades from PlayerPrefs and scales
 * turret, projectile and ammo figures. Each frame, Update reads the fire axis and runs one of two
 * ammo cycles. The gun cycle mirrors the gun's own reload delay onto a UI slider. The laser cycle
 * drains ammo in timed steps and refills it after a fixed reload time. Reload and upgrade work
 * happens only in scenes whose build index is above 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

/*********************
Main class that handles game effect of modules as well
as shooting mechanics
**********************/

public class VehicleWeaponModule : MonoBehaviour
{
    /// <summary>
    /// Reload state shared by both cycles; in the laser cycle reloadTime counts up from zero, in
    /// the gun cycle it is copied from the gun's remaining delay.
    /// </summary>
    [Header("States")]
    public bool isReloading;
    /// <summary>
    /// Copied from gun.ReloadDelay in the gun cycle, or accumulated with Time.deltaTime in the
    /// laser cycle.
    /// </summary>
    public float reloadTime;
    /// <summary>
    /// Taken from gun.MaxReloadDelayTime and used as the slider's maximum, so the slider fills as
    /// the gun's delay counts down.
    /// </summary>
    public float maxReloadTime;
    /// <summary>
    /// Keeps the slider's SetActive from being called every frame; it is only toggled when this
    /// flag changes.
    /// </summary>
    public bool reloadingShown;

    [Header("Ammo")]
    public int currentAmmo;
    public int maxAmmo;
    /// <summary>
    /// Ammo removed per drain step. With maxAmmo 10, a step of 1 and a drain time of 0.5 s, holding
    /// fire lasts about 5 seconds before the reload starts.
    /// </summary>
    public int laserAmmoStep = 1;
    public bool isLaserFiring;
    /// <summary>
    /// True while a drain step is in progress; it blocks both further drains and turning the laser
    /// off until ResetDrain clears it.
    /// </summary>
    public bool isLaserDrain;
    public float laserDrainTime = 0.5f;
    public float laserReloadTime = 5f;

    [Header("Type")]
    public bool isLaser;

    [Header("References")]
    public Turret_CS turret;
    public csGun gun;
    public csLaserFireController laser;
    /// <summary>
    /// Assigned in Start before the delayed lookup sets its maxValue.
    /// </summary>
    private Slider reloadSlider;
    /// <summary>
    /// Build index of the active scene; values of 1 and below skip the reload UI and the upgrade
    /// logic.
    /// </summary>
    private int sceneIndex;

    [Header("Pooling")]
    public bool isPooling;
    /// <summary>
    /// Copies of the gun's bullet created by PoolAllBullets and handed to the gun.
    /// </summary>
    public Transform[] pooledBullets;
    public int maxPooledBullets = 20;

    [Header("Active Values")]
    public float currentAimUpgradeValue;
    public float currentDamageUpgradeValue;
    public float currentAmmoUpgradeValue;
    public float currentRangeUpgradeValue;
    private float fireInput;

    // Use this for initialization
    void Start()
    {
        // The slider is fetched after the coroutine starts, but the coroutine waits 0.05 s before
        // it touches reloadSlider, so the slider is assigned first.
        sceneIndex = SceneManager.GetActiveScene().buildIndex;

        StartCoroutine(AssignReferencesDelayed());

        if (sceneIndex > 1)
        {
            reloadSlider = MenuHandlerGameplay.Instance.reloadLabel;

            reloadSlider.gameObject.SetActive(false);
        }
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Parks every inactive pooled bullet at the gun's Bullet transform under the turret, so a
        // reused bullet starts from the gun's current pose.
        if ((isPooling) && (pooledBullets.Length > 0))
        {
            foreach(Transform pb in pooledBullets)
            {
                if (!pb.gameObject.activeInHierarchy)
                {
                    pb.transform.position = gun.Bullet.transform.position;
                    pb.transform.rotation = gun.Bullet.transform.rotation;
                    pb.transform.parent = turret.transform;
                }
            }
        }

        // The fire axis is compared to exactly 1, so only a full press counts as firing.
        fireInput = CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon");

        if ((gun != null) && (sceneIndex > 1) && (!isLaser))
        {
            // While the gun's delay is above zero it is reloading. Firing is only attempted once
            // the delay reaches zero.
            reloadTime = gun.ReloadDelay;

            //Reloading feature
            if (reloadTime <= 0)
            {
                if (fireInput == 1)
                {
                    gun.WeaponFire();
                }

                // Displayed ammo is derived from the gun's own counter, e.g. maxAmmo 20 and
                // BulletAmmo 5 give 15.
                currentAmmo = maxAmmo - gun.BulletAmmo;

                reloadTime = 0;
                isReloading = false;

                if (reloadingShown)
                {
                    reloadingShown = false;
                    reloadSlider.gameObject.SetActive(false);
                }

                reloadSlider.value = 0;
            }
            // Separate check rather than else: if the delay reached zero above, this block is
            // skipped in the same frame.
            if (reloadTime > 0)
            {
                isReloading = true;
                currentAmmo = 0;

                if (!reloadingShown)
                {
                    reloadSlider.gameObject.SetActive(true);
                    reloadingShown = true;
                }

                // Slider fills as the delay shrinks, e.g. maxReloadTime 2 and a delay of 0.5 give
                // a value of 1.5.
                reloadSlider.value = maxReloadTime - reloadTime;
            }
        }

        if ((laser != null) && (sceneIndex > 1) && (isLaser))
        {
            if (currentAmmo > 0)
            {
                if (reloadingShown)
                {
                    reloadSlider.gameObject.SetActive(false);
                    reloadingShown = false;
                }

                // Starting a drain turns the laser on and costs laserAmmoStep. While the drain is
                // active neither branch runs, so the laser stays in its last state for at least
                // laserDrainTime.
                if ((fireInput == 1) && (!isLaserDrain))
                {
                    laser.firing = true;
                    isLaserFiring = laser.firing;

                    // Ammo can go below zero if the step exceeds what is left; the next frame then
                    // takes the reload branch.
                    currentAmmo -= laserAmmoStep;

                    isLaserDrain = true;
                    StartCoroutine(ResetDrain());

                    isReloading = false;

                    reloadSlider.value = 0;
                }
                else if ((fireInput != 1) && (!isLaserDrain))
                {
                    laser.firing = false;
                    isLaserFiring = laser.firing;
                }
            }

            else if (currentAmmo <= 0)
            {
                laser.firing = false;
                isLaserFiring = false;

                // Reload time accumulates frame by frame; ammo is refilled to maxAmmo once it
                // reaches laserReloadTime.
                isReloading = true;
                reloadTime += Time.deltaTime;

                if (reloadTime >= laserReloadTime)
                {
                    currentAmmo = maxAmmo;
                    reloadTime = 0;
                }

                if (!reloadingShown)
                {
                    reloadSlider.gameObject.SetActive(true);
                    reloadingShown = true;
                }

                // Shown as a fraction, e.g. 2.5 s of a 5 s reload gives 0.5.
                reloadSlider.value = reloadTime / laserReloadTime;
            }
        }
	}

    /// <summary>
    /// Ends a drain step after laserDrainTime so the next step can fire or the laser can be
    /// switched off.
    /// </summary>
    IEnumerator ResetDrain()
    {
        yield return new WaitForSeconds(laserDrainTime);
        isLaserDrain = false;
    }

    /// <summary>
    /// Waits briefly before looking up the turret by tag, then picks the laser or the gun from the
    /// "TurretUpper" object depending on the turret's isLaser flag.
    /// </summary>
    IEnumerator AssignReferencesDelayed()
    {
        yield return new WaitForSeconds(0.05f);

        turret = GameObject.FindGameObjectWithTag("Turret").gameObject.GetComponent<Turret_CS>();
        isLaser = turret.isLaser;

        if (isLaser)
        {
            laser = GameObject.FindGameObjectWithTag("TurretUpper").gameObject.GetComponent<csLaserFireController>();
        }
        else
        {
            gun = GameObject.FindGameObjectWithTag("TurretUpper").gameObject.GetComponent<csGun>();
            maxReloadTime = gun.MaxReloadDelayTime;

            if (sceneIndex > 1)
            {
               reloadSlider.maxValue = maxReloadTime;
            }
        }

        // The upgrades need the turret and weapon references found above, so they are applied only
        // after the lookup.
        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            ApplyUpgradeValues();
        }
    }

    /// <summary>
    /// Resets the four upgrade values, then reads them for the selected car index (0 if none is
    /// stored). PlayerPrefs.GetFloat returns 0 for a missing key.
    /// </summary>
    private void ApplyUpgradeValues()
    {
        int carIndex = 0;

        currentAimUpgradeValue = 0;
        currentDamageUpgradeValue = 0;
        currentAmmoUpgradeValue = 0;
        currentRangeUpgradeValue = 0;

        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "CarIndex"))
        {
            carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex");
        }

        currentAimUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "AimSpeedValue_" + carIndex.ToString());
        currentDamageUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "DamageValue_" + carIndex.ToString());
        currentAmmoUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "AmmoValue_" + carIndex.ToString());
        currentRangeUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "RangeValue_" + carIndex.ToString());

        SetUpgradeValues();
    }

    /// <summary>
    /// Fills a fresh array of maxPooledBullets copies of the gun's bullet, each parented to the
    /// turret with a kinematic rigidbody, and gives the array to the gun. The loop only counts
    /// array slots; the index i does the assignment.
    /// </summary>
    private void PoolAllBullets()
    {
        pooledBullets = new Transform[maxPooledBullets];
        Transform bullet = gun.Bullet;

        int i = 0;
        foreach(Transform pb in pooledBullets) 
        {
            Transform bulletCopy = Instantiate(bullet, bullet.transform.position, bullet.transform.rotation);
            pooledBullets[i] = bulletCopy;
            pooledBullets[i].transform.parent = turret.transform;
            pooledBullets[i].GetComponent<Rigidbody>().isKinematic = true;
            i++;
        }

        gun.pooledBullets = pooledBullets;
    }

    /// <summary>
    /// Upgrade values act as percentages: a stored 150 multiplies damage force and radius by 1.5.
    /// Aim and range are assigned directly, not scaled.
    /// </summary>
    private void SetUpgradeValues()
    {
        //Turret movement speed and range, affected by turret module
        turret.turretDegreesPerSecond = currentAimUpgradeValue;
        turret.maxTargetingDistance = currentRangeUpgradeValue;

        if (!isLaser)
        {
            //***Normal weapons, affected by weapon module***
            GameObject gunType = gun.Bullet.gameObject;
            // The projectile kind is chosen by the bullet object's name, so renaming it skips
            // these upgrades.
            if ((gunType.name == "Rocket") || (gunType.name == "MiniRocket") || (gunType.name == "TankShell"))
            {
                gunType.GetComponent<csGuidedMissile>().RigidBodyHitForce *= (currentDamageUpgradeValue / 100);
                gunType.GetComponent<csGuidedMissile>().RigidBodyHitRadious *= (currentDamageUpgradeValue / 100);

                // Ammo is scaled and rounded up, e.g. 10 rounds at 125 gives ceil(12.5) = 13.
                gun.MaxBulletAmmo = Mathf.CeilToInt(gun.MaxBulletAmmo * (currentAmmoUpgradeValue / 100));
                currentAmmo = gun.BulletAmmo;
                maxAmmo = gun.MaxBulletAmmo;

                if(isPooling)
                {
                    gun.isPooling = true;
                    PoolAllBullets();
                }
            }

            if ((gunType.name == "Bullet") || (gunType.name == "Pellet"))
            {
                //These might not need to be separate, basically just for damage
                gunType.GetComponent<csGunBullet>().RigidBodyHitForce *= (currentDamageUpgradeValue / 100);
                gunType.GetComponent<csGunBullet>().RigidBodyHitRadious *= (currentDamageUpgradeValue / 100);


                gun.MaxBulletAmmo = Mathf.CeilToInt(gun.MaxBulletAmmo * (currentAmmoUpgradeValue / 100));
                currentAmmo = gun.BulletAmmo;
                maxAmmo = gun.MaxBulletAmmo;

                if(isPooling)
                {
                    gun.isPooling = true;
                    PoolAllBullets();
                }
            }

            if (gunType.name == "Laser-OnceFiring")
            {
                gunType.GetComponent<csLaser_OnceFiring>().RigidBodyHitForce *= (currentDamageUpgradeValue / 100);
                gunType.GetComponent<csLaser_OnceFiring>().RigidbodyHitRadious *= (currentDamageUpgradeValue / 100);
                gunType.GetComponent<csLaser_OnceFiring>().MaxLength = currentRangeUpgradeValue;

                // For this laser type the ammo upgrade is an absolute count, not a percentage.
                currentAmmo = (int)currentAmmoUpgradeValue;
                maxAmmo = currentAmmo;
            }
        }
        else
        {
            // Every continuous laser beam gets the same damage scaling and range. Ammo is set from
            // the upgrade value as a count on each pass.
            foreach (csLaser_ContinueFiring clf in laser.ContinueLaser)
            {
                clf.RigidBodyHitForce *= (currentDamageUpgradeValue / 100);
                clf.RigidbodyHitRadious *= (currentDamageUpgradeValue / 100);
                clf.MaxLength = currentRangeUpgradeValue;

                currentAmmo = (int)currentAmmoUpgradeValue;
                maxAmmo = currentAmmo;
            }

        }
    }
}
