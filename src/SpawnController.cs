/*
 * Spawns an enemy at this object's position and records that it did, so the wave manager picks
 * each spawner at most once until reset.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    private bool spawned;

    // Start is called before the first frame update
    void Start()
    {
        spawned = false;
    }

    public void SpawnEnemy(GameObject enemyPrefab)
    {
        spawned = true;
        GameObject newEnemy = Instantiate(enemyPrefab);
        newEnemy.transform.position = this.transform.position;
    }

    public void ResetHasSpawned()
    {
        spawned = false;
    }

    public bool HasSpawnedAlready()
    {
        return spawned;
    }

}
