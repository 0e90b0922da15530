/*
 * Reworks the connection handshake so that it needs extra RPCs answered by both sides. On the
 * server, the vanilla server handshake is skipped and the client is asked for
 * TrueVikingClientHandShake. The client answers with TrueVikingServerHandShake, and only then does
 * the server clear the peer's player data and send the vanilla ClientHandshake with the password
 * flag. Handlers are registered per peer on each new connection.
 */
using System;
using System.Reflection;
using HarmonyLib;

namespace TrueVikings.Patches;

[HarmonyPatch]
public static class ZNetPatch
{
    /// <summary>
    /// Matches the peer by comparing its RPC channel by reference, and returns null when no
    /// connected peer uses it.
    /// </summary>
    private static ZNetPeer GetPeer(ZNet __instance, ZRpc rpc)
    {
        foreach (var peer in __instance.GetConnectedPeers())
        {
            if (peer.m_rpc == rpc)
                return peer;
        }
        return null;
    }

    [HarmonyPatch(typeof(ZNet), "OnNewConnection")]
    public static class RegisterHandshakes
    {
        public static void Postfix(ref ZNet __instance, ZNetPeer peer)
        {
            if (__instance.IsServer())
            {
                peer.m_rpc.Register("TrueVikingServerHandShake", new ZRpc.RpcMethod.Method(RPC_TrueVikingServerHandShake));
            }
            else
            {
                peer.m_rpc.Register("TrueVikingClientHandShake", new ZRpc.RpcMethod.Method(RPC_TrueVikingClientHandShake));
            }
        }

        static void RPC_TrueVikingServerHandShake(ZRpc rpc)
        {
            ServerHandshake(ZNet.instance, rpc);
        }

        private static void RPC_TrueVikingClientHandShake(ZRpc rpc)
        {
            // overriding vanilla handshake
            rpc.Invoke("TrueVikingServerHandShake");
        }

        static void ServerHandshake(ZNet __instance, ZRpc rpc)
        {
            var peer = ZNetPatch.GetPeer(__instance, rpc);
            if (peer != null)
            {
                ZLog.Log("Got handshake from client " + peer.m_socket.GetEndPointString());
                Type type = __instance.GetType();


                // ClearPlayerData and m_serverPassword are non-public, so they are reached by
                // reflection, and the password field is static, so the instance passed to GetValue
                // is not needed.
                MethodInfo clearPlayerData = type.GetMethod("ClearPlayerData", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ZNetPeer) }, null);
                clearPlayerData.Invoke(__instance, new object[] { peer });

                FieldInfo serverPasswordField = type.GetField("m_serverPassword", BindingFlags.Static | BindingFlags.NonPublic);
                string serverPassword = (string)serverPasswordField.GetValue(__instance);
                // Clients are told a password is required only when one is set, neither null nor
                // empty.
                bool needPassword = !string.IsNullOrEmpty(serverPassword);
                peer.m_rpc.Invoke("ClientHandshake", needPassword);
            }
        }

    }

    [HarmonyPatch(typeof(ZNet), "RPC_ServerHandshake")]
    public static class ReplaceServerHandshake
    {
        public static bool Prefix(ref ZNet __instance, ZRpc rpc)
        {
            // Only a client that registered the matching handler replies, so only such a client
            // gets the vanilla ClientHandshake.
            rpc.Invoke("TrueVikingClientHandShake");
            
            return false;
        }
    }

}
