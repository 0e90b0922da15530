// Stand-in for the game: the members the mod reaches, each doing in plain form what the game does.
using UnityEngine;

public class Player
{
    public void SetGuardianPower(string name)
    {
        Console.WriteLine("The player gets the guardian power " + name);
    }
}

public class Game
{
    public void DiscoverClosestLocation(string name)
    {
        Console.WriteLine(name + " is marked on the map");
    }
}

public class MessageHud
{
    public enum MessageType
    {
        Center
    }

    public static MessageHud instance = new();

    public void ShowMessage(MessageType type, string text)
    {
        Console.WriteLine(type + ": " + text);
    }
}

public class Minimap
{
    public GameObject m_largeRoot = new();
    public GameObject m_smallRoot = new();

    /// <summary>
    /// Unity calls it every frame; it shows the small map.
    /// </summary>
    private void Update()
    {
        m_smallRoot.SetActive(true);
    }
}

public class TeleportWorld
{
    public void Teleport(Player player)
    {
        Console.WriteLine("The player goes through the portal");
    }
}

public static class ZLog
{
    public static void Log(object o)
    {
        Console.WriteLine(o);
    }
}

public class ZSocket(string endPoint)
{
    public string GetEndPointString()
    {
        return endPoint;
    }
}

public class ZRpc
{
    public class RpcMethod
    {
        public delegate void Method(ZRpc rpc);
    }

    public ZRpc m_other;
    private readonly Dictionary<string, Delegate> m_functions = new();
    private readonly Queue<(string, object[])> m_received = new();

    public void Register(string name, RpcMethod.Method f)
    {
        m_functions[name] = f;
    }

    public void Register<T>(string name, Action<ZRpc, T> f)
    {
        m_functions[name] = f;
    }

    /// <summary>
    /// Sends the call to the other end, where it waits until that side runs its received calls.
    /// </summary>
    public void Invoke(string method, params object[] parameters)
    {
        m_other.m_received.Enqueue((method, parameters));
    }

    /// <summary>
    /// Runs each received call through its handler; a call with no handler is dropped.
    /// </summary>
    public void Update()
    {
        while (m_received.TryDequeue(out var call))
        {
            if (m_functions.TryGetValue(call.Item1, out var f))
                f.DynamicInvoke(call.Item2.Prepend(this).ToArray());
        }
    }
}

public class ZNetPeer(string endPoint)
{
    public ZRpc m_rpc = new();
    public ZSocket m_socket = new(endPoint);
    public string m_playerName;
}

public class ZNet
{
    public static ZNet instance;
    private static string m_serverPassword;
    private readonly bool m_isServer;
    private readonly List<ZNetPeer> m_peers = new();

    public ZNet(bool isServer, string password = null)
    {
        m_isServer = isServer;
        if (isServer)
            m_serverPassword = password;
    }

    public bool IsServer()
    {
        return m_isServer;
    }

    public List<ZNetPeer> GetConnectedPeers()
    {
        return m_peers;
    }

    /// <summary>
    /// Joins a client to a server in this process; the server knows the client's player by name.
    /// </summary>
    public static void Connect(ZNet server, ZNet client, string name)
    {
        var serverPeer = new ZNetPeer(name) { m_playerName = name };
        var clientPeer = new ZNetPeer("server");
        serverPeer.m_rpc.m_other = clientPeer.m_rpc;
        clientPeer.m_rpc.m_other = serverPeer.m_rpc;
        server.OnNewConnection(serverPeer);
        client.OnNewConnection(clientPeer);
    }

    /// <summary>
    /// Runs the calls this side received, as the instance, as in a process of its own.
    /// </summary>
    public void Update()
    {
        instance = this;
        foreach (var peer in m_peers)
            peer.m_rpc.Update();
    }

    private void OnNewConnection(ZNetPeer peer)
    {
        m_peers.Add(peer);
        if (m_isServer)
        {
            peer.m_rpc.Register("ServerHandshake", new ZRpc.RpcMethod.Method(RPC_ServerHandshake));
        }
        else
        {
            peer.m_rpc.Register<bool>("ClientHandshake", RPC_ClientHandshake);
            peer.m_rpc.Invoke("ServerHandshake");
        }
    }

    private void RPC_ServerHandshake(ZRpc rpc)
    {
        rpc.Invoke("ClientHandshake", !string.IsNullOrEmpty(m_serverPassword));
    }

    private void RPC_ClientHandshake(ZRpc rpc, bool needPassword)
    {
        ZLog.Log("Server needs a password: " + needPassword);
    }

    private void ClearPlayerData(ZNetPeer peer)
    {
        peer.m_playerName = null;
    }
}
