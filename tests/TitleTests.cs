/*
 * Drives the example's Scene in process with the console's commands and checks its screen text,
 * the prefs file and the local player's Photon properties. Each test has its own prefs file, and
 * each Scene resets the static room.
 */
using System;
using System.IO;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;

/// <summary>
/// The title menus and the titles across the room, in the scene that the example builds and
/// starts; its Photon room is static, so the tests stay in one class and take turns.
/// </summary>
public class TitleTests
{
    public TitleTests()
    {
        // xUnit makes a new instance per test, so each test starts with its own empty prefs file.
        PlayerPrefs.path = Path.GetTempFileName();
    }

    [Fact]
    public void PickInUIMenuIsMarkedSavedPublishedTrackedAndCooledDown()
    {
        var scene = new Scene(false);
        scene.Start();
        var log = new StringWriter();
        // Redirected after Start so the log holds only what the clicks print, such as the tracking
        // line.
        Console.SetOut(log);

        scene.Run("click 2");
        // Comes during the first pick's cool-down, so Veteran stays the title.
        scene.Run("click 3");
        Assert.Contains("current title: Veteran\nentry 0: None, button off\nentry 1: Rookie, button off\nentry 2: Veteran (marked), button off\n", scene.Screen());
        Assert.Equal("title_veteran", PlayerPrefs.GetString("avatarTitleKey", null));
        Assert.Equal("title_veteran", PhotonNetwork.LocalPlayer.CustomProperties["b_player_title"]);

        // Nine frames make 0.9 seconds and leave the cool-down on; two more make 1.1 and end it,
        // and clicking the same title again is not tracked a second time.
        scene.Run("wait 0.9");
        Assert.Contains("entry 2: Veteran (marked), button off", scene.Screen());
        scene.Run("wait 0.2");
        scene.Run("click 2");
        Assert.Contains("entry 2: Veteran (marked), button on", scene.Screen());
        Assert.Equal("tracking: title selected in titles: 'title_veteran'", log.ToString().Trim());
        Assert.Contains("player You: Veteran\navatar of 1: Veteran\n", scene.Screen());

        // A second Scene gets a fresh room but reads the same prefs file, so the saved title comes
        // back and is published again.
        var restarted = new Scene(false);
        restarted.Start();
        Assert.Contains("current title: Veteran\n", restarted.Screen());
        Assert.Contains("entry 2: Veteran (marked)", restarted.Screen());
        Assert.Equal("title_veteran", PhotonNetwork.LocalPlayer.CustomProperties["b_player_title"]);

        // Picking None leaves the current title blank and saves an empty key.
        restarted.Run("click 0");
        Assert.Contains("current title: \nentry 0: None (marked)", restarted.Screen());
        Assert.Equal("", PlayerPrefs.GetString("avatarTitleKey", null));
    }

    [Fact]
    public void PickIn3DMenuThroughAnEntrysOwnButtonWithPaging()
    {
        var scene = new Scene(true);
        scene.Start();
        // Three per page, so entries 0 to 2 show and 3 to 5 are hidden.
        Assert.Contains("entry 2: Veteran, button on, shown\nentry 3: Champion, button on, hidden\n", scene.Screen());

        scene.Run("next");
        // The first next goes to page 1; the second stays there, as (1+1)*3 is not below six
        // entries.
        scene.Run("next");
        scene.Run("click 4");
        Assert.Contains("current title: Explorer\n", scene.Screen());
        Assert.Contains("entry 2: Veteran, button off, hidden\nentry 3: Champion, button off, shown\nentry 4: Explorer (marked), button off, shown\n", scene.Screen());
        Assert.Equal("title_explorer", PhotonNetwork.LocalPlayer.CustomProperties["b_player_title"]);

        scene.Run("prev");
        scene.Run("prev");
        Assert.Contains("entry 0: None, button off, shown\n", scene.Screen());
        Assert.Contains("entry 3: Champion, button off, hidden\n", scene.Screen());
    }

    // Titles across the room, through TitleManager over the Photon stand-in.

    private static Player Titled(int actorNumber, string nickName, string titleKey)
    {
        // Set directly, as for a player who entered the room already titled; no update is queued.
        var player = new Player(actorNumber, nickName);
        player.CustomProperties["b_player_title"] = titleKey;
        return player;
    }

    [Fact]
    public void RemoteTitleChangeReachesAvatarAndListEvenBeforeTheAvatar()
    {
        var scene = new Scene(false, new Player(2, "Ann"));
        scene.Start();

        scene.Run("title 2 title_legend");
        // One frame delivers the change, and the list shows it before Ann has an avatar.
        scene.Run("wait 0.1");
        Assert.Contains("player Ann: Legend\n", scene.Screen());

        scene.Run("spawn 2");
        scene.Run("title 2 title_rookie");
        scene.Run("wait 0.1");
        Assert.Contains("player Ann: Rookie\navatar of 1: \navatar of 2: Rookie\n", scene.Screen());
    }

    [Fact]
    public void LateAvatarShowsItsPlayersTitle()
    {
        var scene = new Scene(false, Titled(2, "Ann", "title_champion"));
        scene.Start();

        // No property update comes with the spawn; the avatar takes the title already set.
        scene.Run("spawn 2");
        Assert.Contains("avatar of 2: Champion\n", scene.Screen());
    }

    [Fact]
    public void PlayerListShowsTitlesOfPlayersPresentAndEntering()
    {
        var scene = new Scene(false, Titled(2, "Ann", "title_champion"));
        scene.Start();
        Assert.Contains("player Ann: Champion\n", scene.Screen());

        PhotonNetwork.AddPlayer(Titled(3, "Bob", "title_legend"));
        // AddPlayer only queues the entrance; one frame delivers it.
        scene.Run("wait 0.1");
        Assert.Contains("player Bob: Legend\n", scene.Screen());
    }

    [Fact]
    public void NothingReachesTitleManagerAfterEnd()
    {
        var scene = new Scene(false, Titled(2, "Ann", "title_champion"));
        scene.Start();
        // Ends the title manager; afterwards the list keeps the starting Champion and no avatar
        // gets a title.
        scene.Call("OnDestroy");

        scene.Run("title 2 title_legend");
        scene.Run("wait 0.1");
        scene.Run("spawn 2");
        Assert.Contains("player Ann: Champion\navatar of 1: \navatar of 2: \n", scene.Screen());
    }
}
