/*
 * Turns the map off: discovering the closest location is replaced by a centered notice, and after
 * every minimap update both map roots are deactivated.
 */
using HarmonyLib;

namespace TrueVikings.Patches
{
    [HarmonyPatch]
    public static class MapPatch
    {
        [HarmonyPatch(typeof(Game), nameof(Game.DiscoverClosestLocation))]
        public static class DisableBossLocationDiscover
        {
            private static bool Prefix(ref Game __instance)
            {
                MessageHud.instance.ShowMessage(MessageHud.MessageType.Center, "True vikings does not use map.");
                return false;
            }
        }

        [HarmonyPatch(typeof(Minimap), "Update")]
        public static class DisableMap
        {
            private static void Postfix(ref Minimap __instance)
            {
                // This runs after each Update, so the roots are hidden again even if Update itself
                // shows them.
                __instance.m_largeRoot.SetActive(false);
                __instance.m_smallRoot.SetActive(false);
            }
        }
    }
}
