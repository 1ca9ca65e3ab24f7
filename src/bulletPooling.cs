/*
 * Keeps a queue of pre-made, inactive objects for each configured tag and hands them out by tag
 * instead of creating new ones. Awake sets the static instance and Start fills the queues, so
 * spawnObject works only after Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class bulletPooling : MonoBehaviour {
    #region singleton
    public static bulletPooling instance;
    #endregion
    [Serializable]
    public class pool
    {
        public string Tag;
        public GameObject prefab;
        public int size;
    }
    public List<pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;
    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start () {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);  
            }
            // A duplicate Tag in pools makes Dictionary.Add throw.
            poolDictionary.Add(pool.Tag, objectPool);       
        }
    }

    public GameObject spawnObject (string Tag,Vector3 position,Quaternion rotation)
    {
        // An unknown tag throws KeyNotFoundException, and a pool of size 0 throws on Dequeue.
        GameObject objectToSpawn = poolDictionary[Tag].Dequeue();
       
        objectToSpawn.SetActive(true);
        objectToSpawn.transform.position = position;
        objectToSpawn.transform.rotation = rotation;
        // The object goes straight back to the end of the queue, so objects are handed out in a
        // cycle: with size 3 the fourth call reuses the first object, even if it is still active.
        poolDictionary[Tag].Enqueue(objectToSpawn);
        return objectToSpawn;
    }
}
