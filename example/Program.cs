// Does the host's part: loads the plugin as BepInEx would, then plays what its patches change.
using System;
using System.Reflection;
using BepInEx;

var type = typeof(TrueVikings.TrueVikings);
var info = type.GetCustomAttribute<BepInPlugin>();
Console.WriteLine("Loading " + info.Name + " " + info.Version);
type.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(type), null);

var player = new Player();
player.SetGuardianPower("GP_Eikthyr");
new Game().DiscoverClosestLocation("Eikthyrnir");
new TeleportWorld().Teleport(player);
var minimap = new Minimap();
typeof(Minimap).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(minimap, null);
Console.WriteLine("Large map shown: " + minimap.m_largeRoot.activeSelf + ", small map shown: " + minimap.m_smallRoot.activeSelf);

var server = new ZNet(true, args.Length > 0 ? args[0] : null);
var client = new ZNet(false);
ZNet.Connect(server, client, "client-1");
// The handshake takes two rounds: the server's call and the client's call-back, then the answer.
for (int i = 0; i < 2; i++)
{
    server.Update();
    client.Update();
}
