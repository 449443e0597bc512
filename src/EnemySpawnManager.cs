using UnityEngine;
using UnityEngine.UI;

public class EnemySpawnManager : MonoBehaviour
{
    public GameObject enemyPrefab;
    private SpawnController[] spawners;
    private int[] waves = {1, 2, 3, 4}; // total wave size

    // Start is called before the first frame update
    void Start()
    {
        spawners = GetComponentsInChildren<SpawnController>();
    }

    // Update is called once per frame
    void Update()
    {
        // A new wave starts on any frame with no Enemy-tagged objects, including the first frame
        // of the scene, until the game is won.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if(enemies.Length == 0 && !Game.won)
        {
            SpawnWave();
        }
    }

    void SpawnWave()
    {
        // Once the last wave is cleared, the game is won. waves holds the enemy count per wave,
        // and currentWave indexes into it.
        if(Game.currentWave >= waves.Length)
        {
            Game.won = true;
            GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
            gc.EndGame();
            return;
        }

        // spawn n number of enemies based on wave number
        int numEnemies = waves[Game.currentWave];
        for(int i=0; i<numEnemies; i++)
        { 
            // select a random position :)
            int index = Random.Range(0, spawners.Length);
            // Each spawner gets at most one enemy per wave, so a wave size must not exceed the
            // spawner count, or the loop below never ends.
            SpawnController sc = spawners[index];

            // make sure the spawner has not already spawned one this round
            while(sc.HasSpawnedAlready())
            {
                index = Random.Range(0, spawners.Length);
                sc = spawners[index];
            }

            sc.SpawnEnemy(enemyPrefab);
        }

        foreach(SpawnController sc in spawners)
        {
            sc.ResetHasSpawned();
        }

        Game.currentWave++;
        
    }
}
