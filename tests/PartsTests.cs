/*
 * Checks two standalone pieces. The first is GenericSerializer reading, writing and round-tripping
 * friend table records. The second is the preview camera, whose viewport follows the lobby's
 * corner objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
    [Fact]
    public void SerializerSavesATableAndOpensItBack()
    {
        Game.Start();
        List<FriendRecord> rTable = GenericSerializer.Open<List<FriendRecord>>("Table/FriendTable");
        Assert.Equal(new[] { 1, 5, 10, 20 }, rTable.Select(r => r.Friend));
        string strFile = Path.Combine(Application.persistentDataPath, "Saved", "Friend.xml");
        GenericSerializer.SaveAs(rTable, strFile);
        // The saved copy is opened by its path with no extra types, and it must match the source
        // on id, friend count and reward.
        List<FriendRecord> rOpened = GenericSerializer.Open<List<FriendRecord>>(strFile, new Type[0]);
        Assert.Equal(rTable.Select(r => (r.Tid, r.Friend, r.Reward)), rOpened.Select(r => (r.Tid, r.Friend, r.Reward)));
        Assert.Equal(50, GenericSerializer.Deserialize<FriendRecord>(GenericSerializer.Serialize(rTable[3])).Reward);
    }

    [Fact]
    public void PreviewCameraFollowsItsCornersAndIsOffWithoutTopLeft()
    {
        Game.Lobby("Ivan");
        // The rect reads as normalized x, y, width and height. Hiding TopLeft turns the camera off
        // after a short wait.
        Assert.Contains("camera rect 0.344,0.292,0.313,0.417", Game.Screen("PreviewCamera"));
        GameObject.Find("TopLeft").SetActive(false);
        Game.Run("wait 0.1");
        Assert.EndsWith(" off", Game.Screen("PreviewCamera").Trim());
    }
}
