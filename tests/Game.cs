using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the Player does: the game server stand-in in this process, a fresh prefs
/// folder, the Login scene, then the player's commands.
/// </summary>
public static class Game
{
    static readonly string s_strServerFile = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".json");
    static readonly Microsoft.AspNetCore.Builder.WebApplication s_rServer = GameServerApp.Start("http://127.0.0.1:0", s_strServerFile);

    public static void Start(string strPrefs = null)
    {
        HttpClient.DefaultProxy = new WebProxy(s_rServer.Urls.First());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", strPrefs ?? Directory.CreateTempSubdirectory().FullName);
        Program.Boot("Login");
    }

    public static void Run(string strCommands)
    {
        foreach (string strLine in strCommands.Split('\n'))
        {
            Assert.True(Program.Execute(strLine));
        }
    }

    public static string Screen(string strName = null) => Engine.Screen(strName);

    /// <summary>
    /// Signs in with an email account and enters the lobby.
    /// </summary>
    public static void Lobby(string strName = "Alice")
    {
        Start();
        Run($"tap Email\ntype Address {strName}@example.com\ntype Password pw\ntype Name {strName}\ntap OK\nwait 1\ntap Start\nwait 3");
        Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
