/*
 * Spawns power-ups, health, bombs and coins into free slot Transforms on repeating timers and
 * counts how many of each are out. Start schedules each enabled generator to first run 5 seconds
 * in and then every spawnDelay seconds. Each run picks a random prefab and a random empty child
 * slot of the matching parent, parents the new object to that slot and raises the count. Pickup
 * callbacks lower the counts, and some report to VoxelArenaManager, so a later tick can refill a
 * slot.
 */
using UnityEngine;

public class PowerUpManagerVoxel : MonoBehaviour
{
    public int spawnDelay;
    public GameObject powerUpLabel;
    public VoxelArenaManager vam;
    [Header("PowerUp Variables")]
    public bool usePowerups = true;
    public int maxPowerups = 2;
    public int currentPowerups;
    public Transform powerPositions;
    public Transform[] powerPosition;
    public GameObject[] powerUps;

    [Header("Health Variables")]
    public bool useHealth = true;
    public int maxHealth = 1;
    public int currentHealth;
    public Transform healthPositions;
    public Transform[] healthPosition;
    public GameObject[] healths;

    [Header("Bomb Variables")]
    public bool useBombs = true;
    public int maxBombs = 3;
    public int currentBombs;
    public Transform bombSpawnPositions;
    public Transform[] bombSpawnPosition;
    public GameObject[] bombs;

    public int maxCoins = 3;
    [Header("Coin Variables")]
    public bool useCoins;
    public int currentCoins;
    public Transform coinSpawnPositions;
    public Transform[] coinSpawnPosition;
    public GameObject[] coins;
    // Use this for initialization
    void Start()
    {
        if (usePowerups)
        {
            // Generators are invoked by name, so renaming one breaks its timer without a compile
            // error.
            InvokeRepeating("GeneratePowerUps", 5, spawnDelay);
        }
        if (useBombs)
        {
            InvokeRepeating("GenerateBombs", 5, spawnDelay);
        }
        if (useCoins)
        {
            InvokeRepeating("GenerateCoins", 5, spawnDelay);
        }
        if (useHealth)
        {
            InvokeRepeating("GenerateHealth", 5, spawnDelay);
        }
        // Assigned after scheduling, which works because the first generator call comes 5 seconds
        // later; the pickup callbacks use it.
        vam = GetComponent<VoxelArenaManager>();

    }
    void GeneratePowerUps()
    {
        if (currentPowerups >= maxPowerups)
            return;

        if (currentPowerups == maxPowerups)
        {
            currentPowerups = maxPowerups;
        }
        // Sized for the slots taken to be free: with 5 slots and 2 power-ups out it holds 3
        // entries, filled by the loop below.
        powerPosition = new Transform[powerPositions.childCount - currentPowerups];
        int ind = 0;

        foreach (Transform trans in powerPositions)
        {
            // A slot counts as free only when nothing is parented to it; each spawned item is
            // parented to its slot, which marks it taken.
            if (trans.childCount == 0)
            {
                powerPosition[ind] = trans;
                ind++;
            }
        }

        int pickup = Random.Range(0, powerUps.Length);
        // ind is the number of free slots found, so the position is drawn only among them; integer
        // Random.Range excludes the upper bound.
        int pos = Random.Range(0, ind);

        GameObject pow = Instantiate(powerUps[pickup], powerPosition[pos].transform.position, powerPosition[pos].transform.rotation);
        pow.transform.parent = powerPosition[pos].transform;
        currentPowerups++;

    }

    public void BoostPowerUp(GameObject g)
    {
        // Frees one power-up count so GeneratePowerUps can spawn again, then has the arena manager
        // update the player's boost.
        currentPowerups--;
        vam.UpdatePlayerBoost();
    }
    void GenerateBombs()
    {
        if (currentBombs >= maxBombs)
            return;

        if (currentBombs == maxBombs)
        {
            currentBombs = maxBombs;
        }
        // Same free-slot selection as GeneratePowerUps, applied to the bomb spawn parent.
        bombSpawnPosition = new Transform[bombSpawnPositions.childCount - currentBombs];
        int ind = 0;

        foreach (Transform trans in bombSpawnPositions)
        {
            if (trans.childCount == 0)
            {
                bombSpawnPosition[ind] = trans;
                ind++;
            }
        }

        int pickup = Random.Range(0, bombs.Length);
        int pos = Random.Range(0, ind);

        GameObject pow = Instantiate(bombs[pickup], bombSpawnPosition[pos].transform.position, bombSpawnPosition[pos].transform.rotation);
        pow.transform.parent = bombSpawnPosition[pos].transform;
        currentBombs++;

    }

    public void BombPowerUp(GameObject g)
    {
        // Only lowers the bomb count; it reports nothing to the arena manager.
        currentBombs--;

    }
    void GenerateCoins()
    {
        if (currentCoins >= maxCoins)
            return;

        coinSpawnPosition = new Transform[coinSpawnPositions.childCount - currentCoins];
        int ind = 0;

        foreach (Transform trans in coinSpawnPositions)
        {
            if (trans.childCount == 0)
            {
                coinSpawnPosition[ind] = trans;
                ind++;
            }
        }

        int pickup = Random.Range(0, coins.Length);
        int pos = Random.Range(0, ind);

        GameObject pow = Instantiate(coins[pickup], coinSpawnPosition[pos].transform.position, coinSpawnPosition[pos].transform.rotation);
        pow.transform.parent = coinSpawnPosition[pos].transform;
        currentCoins++;

    }

    /// <summary>
    /// Coin counterpart of BombPowerUp: frees a slot for GenerateCoins and scores the coin's value
    /// through UpdateScore, so a 50 coin adds 25 times the cash modifier.
    /// </summary>
    public void CoinCollected(GameObject g)
    {
        currentCoins--;
        // The value is read from the coin's PowerUpVoxel component, so every coin prefab needs
        // one.
        vam.UpdateScore(g.GetComponent<PowerUpVoxel>().coinValue);
    }
    void GenerateHealth()
    {
        if (currentHealth >= maxHealth)
            return;

        if (currentHealth == maxHealth)
        {
            currentHealth = maxHealth;
        }
        // Same free-slot selection; at the default maxHealth of 1, a new health spawns only after
        // RepairPowerUp lowers the count.
        healthPosition = new Transform[healthPositions.childCount - currentHealth];
        int ind = 0;

        foreach (Transform trans in healthPositions)
        {
            if (trans.childCount == 0)
            {
                healthPosition[ind] = trans;
                ind++;
            }
        }

        int pickup = Random.Range(0, healths.Length);
        int pos = Random.Range(0, ind);

        GameObject pow = Instantiate(healths[pickup], healthPosition[pos].transform.position, healthPosition[pos].transform.rotation);
        pow.transform.parent = healthPosition[pos].transform;
        currentHealth++;

    }

    public void DropHealth(Transform dropPosition)
    {
        // Integer Random.Range(1, 100) gives 1 to 99, so 51 to 99 drop health: 49 chances in 99.
        int dropChance = Random.Range(1, 100);
        if (dropChance > 50)
        {
            // A dropped health uses the first health prefab, is not parented to a slot and is not
            // added to currentHealth.
            Instantiate(healths[0], dropPosition.transform.position, Quaternion.identity);
        }
    }
    public void RepairPowerUp()
    {
        // Frees the health count for GenerateHealth, then has the arena manager update the
        // player's health.
        currentHealth--;
        vam.UpdatePlayerHealth();
    }
}
