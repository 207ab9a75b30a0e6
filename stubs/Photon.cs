// Stand-in for Photon PUN: not Photon's code. One client in offline mode: this client is the master,
// owns every view, and an RPC runs at once on the [PunRPC] methods of the view's own object.
using System;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Generic.Dictionary<object, object> { }
}

namespace PunTeams
{
    public enum Team : byte { none, red, blue }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonPlayer
{
    public readonly int ID;
    public readonly bool IsLocal;
    public string NickName;
    public Hashtable CustomProperties = new Hashtable();

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet) CustomProperties[pair.Key] = pair.Value;
    }
}

public static class PhotonNetwork
{
    public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, "Player");
    public static bool isMasterClient => true;
    /// <summary>Offline, the room clock is the game clock.</summary>
    public static double time => Time.time;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner = PhotonNetwork.player;
    public bool isMine => owner == PhotonNetwork.player;

    public void RequestOwnership() => owner = PhotonNetwork.player;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        foreach (var behaviour in GetComponents<UnityEngine.MonoBehaviour>())
            for (var type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetCustomAttribute<PunRPC>() != null && m.GetParameters().Length == parameters.Length);
                if (method == null) continue;
                try { method.Invoke(behaviour, parameters); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                break;
            }
    }
}

public class PhotonStream
{
    readonly System.Collections.Generic.Queue<object> data = new System.Collections.Generic.Queue<object>();
    public PhotonStream(bool write) { isWriting = write; }
    public bool isWriting { get; }
    public void SendNext(object obj) => data.Enqueue(obj);
    public object ReceiveNext() => data.Dequeue();
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public double timestamp;
}
