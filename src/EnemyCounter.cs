/*
 * Keeps each enemy in arrowPointer's Enemies list while it exists, and on destruction removes it
 * and reports its score and coins to the WaveSpawner.
 */
using UnityEngine;

public class EnemyCounter : MonoBehaviour
{
    WaveSpawner waveSpawnerScript;
    public int enemyScore;
    public int enemyCoins = 50;
    private void Start()
    {
        waveSpawnerScript = FindObjectOfType<WaveSpawner>();
        arrowPointer.Enemies.Add(gameObject);
    }
    private void OnDestroy()
    {
        arrowPointer.Enemies.Remove(gameObject);
        waveSpawnerScript.DecEnemy(enemyScore);
        waveSpawnerScript.coinFromEnemy(enemyCoins);
    }
}
