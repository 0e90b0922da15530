/*
 * Skips every call to Player.SetGuardianPower, so no guardian power can be set.
 */
using HarmonyLib;

namespace TrueVikings.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.SetGuardianPower))]
public static class BuffPatch
{
    private static bool Prefix(Player __instance)
    {
        return false;
    }
}
