/*
 * Blocks portal travel by skipping TeleportWorld.Teleport for a player and showing a centered
 * message instead.
 */
using System;
using HarmonyLib;

namespace TrueVikings.Patches
{
    [HarmonyPatch(typeof(TeleportWorld), nameof(TeleportWorld.Teleport), new Type[] { typeof(Player) })]
    public static class TeleportPatch
    {
        private static bool Prefix(ref TeleportWorld __instance)
        {
            MessageHud.instance.ShowMessage(MessageHud.MessageType.Center, "True vikings does not use portals.");
            return false;
        }
    }
}
