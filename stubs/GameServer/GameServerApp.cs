// Stand-in for the game's web server (score.php, friend.php, userdata.php, token.php, purchase.php
// under /api/): form posts in, the JSON the game reads out; kept in memory and in a JSON file.
// Run: dotnet run --project stubs/GameServer (data file: env GAME_SERVER_DATA); it listens on a free
// loopback port, printed on the first line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServerApp
{
    public class Score { public string Name { get; set; } public int[] Modes { get; set; } = new int[4]; }
    public class Purchase { public string Name { get; set; } public string Cost { get; set; } }
    public class Store
    {
        public Dictionary<string, Score> Scores { get; set; } = new();
        public Dictionary<string, string> UserData { get; set; } = new();
        public Dictionary<string, List<string>> Friends { get; set; } = new();
        public Dictionary<string, string> TokenDays { get; set; } = new();
        public List<Purchase> Purchases { get; set; } = new();
    }

    public static void Main()
    {
        var rApp = Start("http://127.0.0.1:0", Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(Path.GetTempPath(), "game-server.json"));
        Console.WriteLine("GameServer listening on " + rApp.Urls.First());
        rApp.WaitForShutdown();
    }

    // Starts the server on strUrl (loopback), keeping its data in strFile; Dispose/StopAsync stops it.
    public static WebApplication Start(string strUrl, string strFile)
    {
        var rBuilder = WebApplication.CreateSlimBuilder();
        rBuilder.Logging.ClearProviders();
        var rApp = rBuilder.Build();
        rApp.Urls.Add(strUrl);
        var rStore = File.Exists(strFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(strFile)) : new Store();
        void Save() { Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(strFile))); File.WriteAllText(strFile, JsonSerializer.Serialize(rStore)); }

        void Map(string strPage, Func<IFormCollection, string, object> rHandle) => rApp.MapPost("/api/" + strPage, async (HttpRequest rRequest) =>
        {
            var rForm = await rRequest.ReadFormAsync();
            object rResult;
            lock (rStore)
            {
                rResult = rHandle(rForm, rForm["select"]);
                if ((string)rForm["select"] == "post") { Save(); }
            }
            return rResult == null ? Results.BadRequest() : rResult is string s ? Results.Text(s) : Results.Json(rResult);
        });

        // ModeType: 1 challenge, 2 timeattack, 3 versus. get: [{"0":id,"1":name,"2":score}] best first;
        // me: [{"0":challenge,"1":versus,"2":timeattack}] (ScoreData reads them so), [] if unknown.
        Map("score.php", (rForm, strSelect) =>
        {
            string strId = rForm["id"];
            switch (strSelect)
            {
                case "post":
                    rStore.Scores[strId] = new Score { Name = rForm["name"], Modes = new[] { 0, int.Parse(rForm["challenge"]), int.Parse(rForm["timeattack"]), int.Parse(rForm["versus"]) } };
                    return "";
                case "get":
                    int iMode = int.Parse(rForm["mode"]);
                    return rStore.Scores.OrderByDescending(r => r.Value.Modes[iMode]).Take(int.Parse(rForm["limit"]))
                        .Select(r => new Dictionary<string, object> { ["0"] = r.Key, ["1"] = r.Value.Name, ["2"] = r.Value.Modes[iMode] }).ToList();
                case "me":
                    return rStore.Scores.TryGetValue(strId, out var rScore)
                        ? new[] { new Dictionary<string, int> { ["0"] = rScore.Modes[1], ["1"] = rScore.Modes[3], ["2"] = rScore.Modes[2] } } : Array.Empty<object>();
            }
            return null;
        });
        // friend: post keeps the invited ids (a JSON list), get answers that list.
        Map("friend.php", (rForm, strSelect) =>
        {
            if (strSelect == "post") { rStore.Friends[rForm["id"]] = JsonSerializer.Deserialize<List<string>>(rForm["friend"]); return ""; }
            return rStore.Friends.GetValueOrDefault(rForm["id"], new List<string>());
        });
        // userdata: post keeps the text, get answers it ("" if none).
        Map("userdata.php", (rForm, strSelect) =>
        {
            if (strSelect == "post") { rStore.UserData[rForm["id"]] = rForm["userdata"]; return ""; }
            return rStore.UserData.GetValueOrDefault(rForm["id"], "");
        });
        // token: the daily refill, "1" the first time an id asks on a day (UTC), else "0".
        Map("token.php", (rForm, strSelect) =>
        {
            string strDay = DateTime.UtcNow.ToString("yyyy-MM-dd"), strId = rForm["id"];
            if (rStore.TokenDays.GetValueOrDefault(strId) == strDay) { return "0"; }
            rStore.TokenDays[strId] = strDay;
            Save();
            return "1";
        });
        Map("purchase.php", (rForm, strSelect) =>
        {
            rStore.Purchases.Add(new Purchase { Name = rForm["name"], Cost = rForm["cost"] });
            return "";
        });
        rApp.Start();
        return rApp;
    }
}
