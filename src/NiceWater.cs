/*
 * Builds a row of wave prefabs spread along z, with x swayed on a sine. Each rebuild first
 * destroys the earlier waves. DestroyImmediate is used outside play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using E = Utils;
using Utils;

public class NiceWater : MonoBehaviour
{
    public List<GameObject> wavesSpawned = new List<GameObject>();
    [Header("Spawn refs")]
    public GameObject wavePrefab;
    public Transform waveSpawnParent;

    [Space]
    public float distanceZ = 100;
    public float xOffsetFrequency=1;
    public float xOffsetAmplitude=1;
    public int waveCount = 30;


    [DebugButton]
    public void ClearAll()
    {
        for (int i = 0; i < wavesSpawned.Count; i++)
        {
            if (wavesSpawned[i] != null)
            {
                if (Application.isPlaying)
                    Destroy(wavesSpawned[i].gameObject);
                else
                    DestroyImmediate(wavesSpawned[i].gameObject);
            }
        }

        wavesSpawned.Clear();

    }

    public GameObject SpawnOne(Vector3 pos)
    {
        var item= Instantiate(wavePrefab, pos, Quaternion.identity, waveSpawnParent);

        wavesSpawned.Add(item);

        return item;

    }

    [DebugButton]
    public void SpawnSomeWaves()
    {

        ClearAll();



        for (int i = 0; i < waveCount; i++)
        {
            // Runs from -1 up to -1/waveCount; with waveCount 30, i = 15 gives -0.5, so z = -50
            // for distanceZ 100.
            float currentDist01 = ((float)i / waveCount) - 1;

            // xOffsetFrequency sets how many full sine cycles span the row.
            float xOffset = Mathf.Sin(currentDist01 * Mathf.PI*2f* xOffsetFrequency) *xOffsetAmplitude;


            {
                GameObject nextWave = SpawnOne(new Vector3(xOffset, 0, currentDist01 * distanceZ));

                WobbleAnim wobble = nextWave.GetComponent<WobbleAnim>();

                // The prefab must carry a WobbleAnim. Even waves get phase (0, 0.5, 0) and odd
                // waves (1, 1.5, 0), so neighbours move out of step.
                wobble.posPhase = new Vector3( i%2 , (i % 2) + 0.5f,0);

            }
        }
    }
}
