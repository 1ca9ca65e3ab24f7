// Drives the game as the start launches it: the scene builder, the player loop, what a player sees.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Launch(string mode, float seconds)
    {
        Random.InitState(7);
        Scenes.Launch(mode);
        Run(seconds);
    }

    public static void Run(float seconds)
    {
        Engine.Run(seconds);
        Assert.Empty(Engine.errors);
    }

    public static GameObject Player
    {
        get { return GameObject.FindGameObjectsWithTag("Player").First(p => !GameManager.isMultiplayer || p.GetComponent<PhotonView>().isMine); }
    }

    public static GameObject Rival
    {
        get { return GameObject.FindGameObjectsWithTag("Player").First(p => !p.GetComponent<PhotonView>().isMine); }
    }

    public static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

    public static GameObject[] Named(string name) { return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray(); }

    // An active text by its object's name; null when it is not shown.
    public static string Text(string name)
    {
        GameObject g = GameObject.Find(name);
        return g == null ? null : g.GetComponent<Text>().text;
    }

    public static bool Shown(string name) { return GameObject.Find(name) != null; }

    // Puts a car relative to the player, turned by yaw degrees.
    public static void Place(GameObject car, float x, float z, float yaw = 0)
    {
        car.transform.position = Player.transform.position + new Vector3(x, 0, z);
        car.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    public static void Away(params GameObject[] cars)
    {
        for (int i = 0; i < cars.Length; i++) Place(cars[i], 300 + 30 * i, 0);
    }

    public static string Damage(GameObject car) { return car.GetComponent<HealthControl>().m_FloatingDamage.GetComponent<Text>().text; }

    public static void Hurt(GameObject car, float amount) { car.GetComponent<HealthControl>().TakeDamage(amount); }

    public static GameObject[] LiveBullets(string tag) { return bulletPooling.instance.poolDictionary[tag].Where(b => b.activeSelf).ToArray(); }
}
