/*
 * Drives the play modes from the lobby menu. Challenge hosts a local network server and leads
 * through robot select to the Play scene, while Matchmaking and LAN wait for a second player.
 * Tests check the network state through NetworkServer.active or the discovery flag alongside the
 * panels shown. The Fight helper takes a signed-in player all the way into a Challenge fight.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class ModeTests
{
    /// <summary>
    /// Name of the active scene, read again on each use.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Signs in, starts the given mode, taps Ready once robot select has loaded, and waits long
    /// enough to reach the Play scene.
    /// </summary>
    static void Fight(string strMode = "Challenge")
    {
        Game.Lobby();
        Game.Run($"tap Start\ntap {strMode}\nwait 2\ntap Ready\nwait 5");
        Assert.Equal("Play", Scene);
    }

    [Fact]
    public void ChallengeStartsALocalHostThatLeadsToRobotSelect()
    {
        Game.Lobby();
        Game.Run("tap Start\ntap Challenge");
        Assert.Equal(ModeType.eChallenge, Singleton<RoundData>.Ref.Mode);
        // Choosing Challenge starts the host at once, before any wait.
        Assert.True(NetworkServer.active);
        Game.Run("wait 2");
        // An empty screen text for the loading panel is what these tests expect once it has
        // closed.
        Assert.Equal("", Game.Screen("PanelLoading(Clone)"));
        Assert.Contains("Ready  isEnabled=true", Game.Screen("PanelSelect(Clone)"));
    }

    [Fact]
    public void WithoutTokensAModeLeadsToTheStoreTokenTab()
    {
        Game.Lobby("Nora");
        // With no tokens the mode never starts the server, and the message sends the player to the
        // store's token tab.
        Singleton<UserData>.Ref.Token = 0;
        Game.Run("tap Start\ntap Challenge");
        Assert.Contains("You have no tokens", Game.Screen("PanelMessage(Clone)"));
        Assert.False(NetworkServer.active);
        Game.Run("tap OK\nwait 0.5");
        Assert.Contains("TokenTab  value=true", Game.Screen("PanelStore(Clone)"));
    }

    [Fact]
    public void VersusWaitsForASecondPlayerAndCloseOrCancelGoesBack()
    {
        Game.Lobby();
        // Cancelling matchmaking straight away must leave no server running.
        Game.Run("tap Start\ntap Matchmaking\ntap Cancel\nwait 2");
        Assert.False(NetworkServer.active);
        // Both ways of hosting a versus match run in turn; the second entry adds a tap on Server
        // after LAN. With no opponent the scene stays Lobby and Ready stays disabled, and Close
        // must stop the server.
        foreach (string strStart in new[] { "Matchmaking", "LAN\ntap Server" })
        {
            Game.Run($"tap Start\ntap {strStart}\nwait 2\ntap Ready\nwait 3");
            Assert.Equal(ModeType.eVersus, Singleton<RoundData>.Ref.Mode);
            Assert.Equal("Lobby", Scene);
            Assert.Contains("Ready  isEnabled=false", Game.Screen("PanelSelect(Clone)"));
            Game.Run("tap Close\nwait 2");
            Assert.Equal("", Game.Screen("PanelSelect(Clone)"));
            Assert.False(NetworkServer.active);
        }
        // As a LAN client the game searches through network discovery until Cancel stops it, which
        // enables the menu's Start button again.
        Game.Run("tap Start\ntap LAN\ntap Client\nwait 3");
        Assert.True(NetworkSystem.Ref.m_rDiscovery.running);
        Assert.Contains("Cancel", Game.Screen("PanelLoading(Clone)"));
        Game.Run("tap Cancel\nwait 2");
        Assert.Equal("", Game.Screen("PanelLoading(Clone)"));
        Assert.False(NetworkSystem.Ref.m_rDiscovery.running);
        Assert.Contains("Start  isEnabled=true", Game.Screen("PanelMenu"));
    }

    [Fact]
    public void RobotSelectShowsLocksPicksOnlyBoughtRobotsAndReadyStartsTheFight()
    {
        Game.Lobby();
        // Marking robot 1 as bought lets the test check the locks: robots 0 and 1 are open and
        // robot 3 is locked.
        Singleton<UserData>.Ref.SuperCombo[1] = 1;
        Game.Run("tap Start\ntap Challenge\nwait 2");
        Assert.DoesNotContain("Lock", Game.Screen("Robot0") + Game.Screen("Robot1"));
        Assert.Contains("Lock", Game.Screen("Robot3"));
        // Tapping a locked robot keeps robot 0 selected, with its preview model still in place.
        Game.Run("tap Robot3\nwait 0.5");
        Assert.Contains("LobbyActor00(Clone)  clip=Idle at -1.2,0,0", Game.Screen("ObjectPool"));
        Assert.Contains("Robot0  value=true", Game.Screen("PanelSelect(Clone)"));
        Game.Run("tap Robot1\nwait 0.5");
        Assert.Contains("LobbyActor01(Clone)  clip=Idle at -1.2,0,0", Game.Screen("ObjectPool"));
        // Ready is tapped before Robot0, yet the fight starts with robot 1, so a tap on a robot
        // after Ready does not change the pick.
        Game.Run("tap Ready\ntap Robot0\nwait 5");
        Assert.Equal("Play", Scene);
        ActorData rActors = Singleton<ActorData>.Ref;
        Assert.Equal(1, rActors.Player.TableId);
        Assert.Equal(ActorType.eNpc, rActors.Target.Type);
    }

    [Fact]
    public void PauseStopsTimeShowsCombosAndExitSpendsAToken()
    {
        Fight();
        int iToken = Singleton<UserData>.Ref.Token;
        // The timer text is read at pause. It must be unchanged after three seconds and must
        // differ after Continue and three more seconds.
        Game.Run("tap Pause");
        string strTimer = Game.Screen("PanelTimer");
        Game.Run("wait 3");
        Assert.Equal(strTimer, Game.Screen("PanelTimer"));
        Game.Run("tap Combo");
        Assert.Contains("A, A, A", Game.Screen("PanelCombo(Clone)"));
        Game.Run("tap Back\ntap Continue\nwait 3");
        Assert.NotEqual(strTimer, Game.Screen("PanelTimer"));
        // Pausing twice in a row must still leave a single pause panel.
        Game.Run("pause\npause");
        Assert.Single(Object.FindObjectsOfType(typeof(PanelPause)));
        // Exiting the fight returns to the Lobby and costs one token.
        Game.Run("tap Exit\nwait 3");
        Assert.Equal("Lobby", Scene);
        Assert.Equal(iToken - 1, Singleton<UserData>.Ref.Token);
    }

    [Fact]
    public void EscapeAsksToQuitAndOkEndsThePlayer()
    {
        Game.Start();
        Game.Run("key Escape");
        Assert.Contains("Quit the game?", Game.Screen("PanelMessage(Clone)"));
        // Console.Error is captured while OK is tapped, so the test can require that quitting
        // writes no error text.
        StringWriter rError = new StringWriter();
        TextWriter rOld = System.Console.Error;
        System.Console.SetError(rError);
        Game.Run("tap OK");
        System.Console.SetError(rOld);
        Assert.True(Engine.Quit);
        Assert.Equal("", rError.ToString());
    }

    [Fact]
    public void NetworkErrorsAndALostOpponentShowTheirMessages()
    {
        Fight();
        // Network callbacks are called directly with error codes, and each message must show its
        // code. The disconnect of connection 1 reads as the opponent leaving, and OK returns to
        // the lobby with the server stopped.
        NetworkSystem.Ref.OnServerError(new NetworkConnection(), 6);
        Assert.Contains("Server error: 6", Game.Screen("PanelMessage(Clone)"));
        Game.Run("tap OK");
        NetworkSystem.Ref.OnClientError(new NetworkConnection(), 4);
        Assert.Contains("Connection error: 4", Game.Screen("PanelMessage(Clone)"));
        Game.Run("tap OK");
        NetworkSystem.Ref.OnServerDisconnect(new NetworkConnection { connectionId = 1 });
        Assert.Contains("The opponent has left the match.", Game.Screen("PanelMessage(Clone)"));
        Game.Run("tap OK\nwait 3");
        Assert.Equal("Lobby", Scene);
        Assert.False(NetworkServer.active);
    }
}
