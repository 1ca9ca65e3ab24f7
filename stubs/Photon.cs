// Stand-in for Photon PUN: a one-machine room. The local player is the master client; the host
// can let other players join and leave. RPCs run the [PunRPC] methods here, at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out object v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others }

public class PhotonPlayer
{
    public string NickName = "";
    public bool IsMasterClient;
    public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet, ExitGames.Client.Photon.Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
        // Fires the callback at once and ignores expectedValues; real PUN sets the properties
        // through the server, which checks expectedValues first, and calls back when the change
        // comes back.
        Engine.BroadcastAll("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, propertiesToSet } });
    }
}

public class PhotonView : MonoBehaviour
{
    public PhotonPlayer owner;
    public bool isMine { get { return owner == PhotonNetwork.player; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (MonoBehaviour c in gameObject.components.OfType<MonoBehaviour>().ToList())
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Runs at once, only on this object, and ignores target; real PUN sends the call to
            // the targeted clients, and with Others the caller itself does not run it.
            if (m != null && m.IsDefined(typeof(PunRPC), true)) m.Invoke(c, parameters);
        }
    }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player;
    static List<PhotonPlayer> players = new List<PhotonPlayer>();
    public static bool connected;

    static PhotonNetwork() { Engine.onReset += Reset; Reset(); }

    static void Reset()
    {
        player = new PhotonPlayer { IsMasterClient = true };
        players = new List<PhotonPlayer> { player };
        connected = true;
    }

    public static PhotonPlayer[] playerList { get { return players.ToArray(); } }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Spawn(player, prefabName, position, rotation);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(null, prefabName, position, rotation);
    }

    // Host: what another player's client instantiates reaches this room too.
    public static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Engine.Clone(Resources.Load<GameObject>(prefabName), position, rotation, g =>
        {
            PhotonView view = g.GetComponent<PhotonView>();
            if (view != null) view.owner = owner;
        });
    }

    public static void Disconnect() { connected = false; }

    // Host: another player joins the room with these properties.
    public static PhotonPlayer Join(string nickName, ExitGames.Client.Photon.Hashtable properties)
    {
        PhotonPlayer p = new PhotonPlayer { NickName = nickName };
        p.SetCustomProperties(properties);
        players.Add(p);
        return p;
    }

    // Host: a player leaves; its objects go, then every script hears of it.
    public static void Leave(PhotonPlayer p)
    {
        players.Remove(p);
        foreach (GameObject g in Engine.Active().Where(g => g.GetComponent<PhotonView>()?.owner == p).ToList()) Engine.DestroyNow(g);
        Engine.BroadcastAll("OnPhotonPlayerDisconnected", p);
    }
}
