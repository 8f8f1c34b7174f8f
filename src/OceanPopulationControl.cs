/*
 * Keeps the ocean stocked. Once every rareUpdate seconds it counts the entries in the ocean's
 * crapInTheOcean list that can be fished. When fewer than oceanFishCountForNewSpawn remain, it
 * spawns spawnRandomFishCount new fish. Each spawn is registered both with the ocean and in
 * fishsSpawned, and ClearAll uses that list to destroy and forget them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class OceanPopulationControl : MonoBehaviour
{
    [SerializeField] private OceanWithCrap _ocean;

    public OceanWithCrap ocean
    {
        get
        {
            if (_ocean == null)
            {
                _ocean = GetComponent<OceanWithCrap>();
            }
            return _ocean;
        }
    }

    public void ClearAll()
    {
        for (int i = 0; i < fishsSpawned.Count; i++)
        {
            // Null entries are skipped, including Unity objects that have already been destroyed,
            // since those compare equal to null.
            if (fishsSpawned[i] != null)
            {
                Destroy(fishsSpawned[i].gameObject);
            }
        }
        fishsSpawned.Clear();
    }

    public OceanFish SpawnOne(OceanFish fishPrefab)
    {
        var newFish = Instantiate(fishPrefab, fishSpawnParent.transform.position, Quaternion.identity, fishSpawnParent);
        newFish.SetActive(false);
        
        ocean.crapInTheOcean.Add(newFish.GetComponent<OceanFish>());
        fishsSpawned.Add(newFish);
        return newFish;
    }

    public List<OceanFish> fishsSpawned = new List<OceanFish>();

    [Header("Refs")]
    public Transform fishSpawnParent;
    
    [Header("Fish settings")]
    public int oceanFishCountForNewSpawn = 3;
    public int spawnRandomFishCount = 5;
    public List<OceanFish> basicFishes = new List<OceanFish>();
    public List<OceanFish> rareFishes = new List<OceanFish>();
    public float rareChance = 0.3f;

    [Header("Other settings")]
    public float rareUpdate = 1f;
    private float rareUpdateTimer;
    private void Update()
    {
        if (Time.time > rareUpdateTimer)
        {
            // The timer starts at 0, so the first check runs on the first frame; after that it
            // runs at most once per rareUpdate.
            rareUpdateTimer = Time.time + rareUpdate;

            var oceanAvailableFishCount = ocean.crapInTheOcean.Where(c => c.CanBeFished()).Count();
            if (oceanAvailableFishCount < oceanFishCountForNewSpawn)
            {
                for (int i = 0; i < spawnRandomFishCount; i++)
                {
                    // Each fish is basic unless Random.value falls below rareChance. With the
                    // default 0.3, about three in ten spawns come from rareFishes.
                    var fish = basicFishes.Random();
                    if (Random.value < rareChance)
                    {
                        fish = rareFishes.Random();
                    }
                    SpawnOne(fish);
                }
            }
        }
    }
}
