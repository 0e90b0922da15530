using System.Reflection;
using Xunit;

// Loads the plugin once through its Awake, as the host does, and reads what the game's stand-in
// writes to the console.
public class TrueVikingsTests
{
    private static readonly string loadLog;

    static TrueVikingsTests()
    {
        // A static constructor runs once for the class, so Awake applies the patches a single time
        // and they stay in place for every test.
        loadLog = Capture(() => Call(new TrueVikings.TrueVikings(), "Awake"));
    }

    private static string Capture(Action action)
    {
        var writer = new StringWriter();
        Console.SetOut(writer);
        action();
        return writer.ToString().Trim();
    }

    private static void Call(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
    }

    [Fact]
    public void LoadingStartsTheModWithEveryPatch()
    {
        Assert.Equal("True vikings mod started", loadLog);
        Assert.Equal(6, TrueVikings.TrueVikings.harmony.GetPatchedMethods().Count());
    }

    [Fact]
    public void NoGuardianPower()
    {
        Assert.Empty(Capture(() => new Player().SetGuardianPower("GP_Eikthyr")));
    }

    [Fact]
    public void NoBossLocationMark()
    {
        Assert.Equal("Center: True vikings does not use map.", Capture(() => new Game().DiscoverClosestLocation("Eikthyrnir")));
    }

    [Fact]
    public void NoMapShownAfterUpdate()
    {
        var minimap = new Minimap();
        Call(minimap, "Update");
        Assert.False(minimap.m_largeRoot.activeSelf || minimap.m_smallRoot.activeSelf);
    }

    [Fact]
    public void NoPortalTravel()
    {
        Assert.Equal("Center: True vikings does not use portals.", Capture(() => new TeleportWorld().Teleport(new Player())));
    }

    [Theory]
    [InlineData("secret", true)]
    [InlineData("", false)]
    public void ServerAnswersOnlyAfterTheModsCallBack(string password, bool needed)
    {
        var server = new ZNet(true, password);
        var client = new ZNet(false);
        ZNet.Connect(server, client, "client-1");
        // Each side needs two updates: the first server pass handles the ServerHandshake the
        // client queued on connecting, and the answer comes back only after the client's call-back
        // is processed.
        var log = Capture(() =>
        {
            server.Update();
            client.Update();
            server.Update();
            client.Update();
        });
        Assert.Equal("Got handshake from client client-1\nServer needs a password: " + needed, log);
        Assert.Null(server.GetConnectedPeers()[0].m_playerName);
    }

    [Fact]
    public void CallBackFromNoConnectedPeerIsIgnored()
    {
        var server = new ZNet(true);
        var client = new ZNet(false);
        ZNet.Connect(server, client, "client-1");
        var callBack = typeof(TrueVikings.Patches.ZNetPatch.RegisterHandshakes).GetMethod("RPC_TrueVikingServerHandShake", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.Empty(Capture(() =>
        {
            server.Update();
            // This ZRpc belongs to no connected peer, and the empty capture expects neither side
            // to log anything for it.
            callBack.Invoke(null, new object[] { new ZRpc() });
            client.Update();
        }));
    }
}
