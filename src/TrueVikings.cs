/*
 * The plugin entry point applies every Harmony patch in this assembly through one shared Harmony
 * instance when Awake runs, then logs that it started.
 */
using BepInEx;
using HarmonyLib;
using TrueVikings.Patches;

namespace TrueVikings;

[BepInPlugin("true_vikings", "True vikings", version)]
public class TrueVikings : BaseUnityPlugin
{
    private void Awake()
    {
        harmony.PatchAll();
        UnityEngine.Debug.Log("True vikings mod started");
    }
    public const string version = "0.0.1";
    public static Harmony harmony = new Harmony("mod.true_vikings");
}
