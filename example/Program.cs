// The host's part, as Unity and the Photon server would do it: builds the scene, calls the
// MonoBehaviours' OnEnable, Start, Update and OnDestroy, delivers clicks, frames and the room's
// messages, and prints the screen after each command read from standard input.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Bowser;
using Bowser.Interaction;
using Bowser.Menus;
using Bowser.UI3D;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

// The argument 3d builds the 3D menu with paged entries and next and prev buttons; anything else
// builds the UI menu of plain Buttons.
var scene = new Scene(args.Length > 0 && args[0] == "3d");
scene.Start();
Console.Write(scene.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    try
    {
        // A failing command, such as a missing number or next in the UI menu, is reported and the
        // loop goes on; the screen is printed either way.
        scene.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
    Console.Write(scene.Screen());
}
// Of the behaviours only TitleBootstrap has an OnDestroy, and it ends the title manager.
scene.Call("OnDestroy");

public class Scene
{
    private const float frameTime = 0.1f;

    public readonly TitleSelectionMenuViewData titleView;
    /// <summary>
    /// Each player entry is a copy of this prefab, with its own two labels.
    /// </summary>
    public readonly PlayerListMenuViewData playerListView = new PlayerListMenuViewData { playerEntryPrefab = new PlayerListEntryData { nameLabel = new TextComponentReference(), secondaryInfoLabel = new TextComponentReference() }, entriesParent = new GameObject().transform, tabId = "players" };
    public readonly List<PlayerData> avatars = new List<PlayerData>();
    private readonly AvatarHandler avatarHandler = new AvatarHandler();
    /// <summary>
    /// Call walks this list in order, so the paging Update runs before the bootstrap ticks the
    /// menu; the slot is null in the UI scene.
    /// </summary>
    private readonly List<MonoBehaviour> behaviours;

    public Scene(bool threeD, params Player[] otherPlayers)
    {
        // Resets Photon's static room, so a new Scene drops the previous one's players, queued
        // messages and callback targets.
        PhotonNetwork.EnterRoom(new Player(1, "You"), otherPlayers);
        var entriesParent = new GameObject().transform;
        // Paging shows and hides the children of the very transform that holds the title entries.
        var pagedContent = new PagedContentRect { content = entriesParent, itemsPerPage = 3 };
        titleView = threeD
            ? new TitleSelectionMenu3DViewData { titleEntryPrefab = new TitleSelection3DEntryData { titleButton = new Selectable3D() }, previousButton = new Selectable3D(), nextButton = new Selectable3D(), titleListPagedContent = pagedContent }
            : new TitleSelectionMenuUIViewData { titleEntryPrefab = new TitleSelectionUIEntryData { titleButton = new Button() } };
        titleView.titleEntryPrefab.titleLabel = new TextComponentReference();
        titleView.titleEntryPrefab.selectedMarker = new GameObject();
        // Copies take over the prefab's active state, so every new entry starts unmarked.
        titleView.titleEntryPrefab.selectedMarker.SetActive(false);
        titleView.entriesParent = entriesParent;
        titleView.currentTitleLabel = new TextComponentReference();
        titleView.titleKeys = new[] { "title_none", "title_rookie", "title_veteran", "title_champion", "title_explorer", "title_legend" };
        // The tests expect a pick to keep the buttons off for this second: still off at 0.9
        // seconds, on again at 1.1.
        titleView.coolDownTitleSelectDuration = 1;
        titleView.tabId = "titles";

        // The as casts leave exactly one view field set, which is how the bootstrap picks its
        // menu.
        var bootstrap = new TitleBootstrap { networkManager = new NetworkManager(), avatarHandler = avatarHandler, playerListViewData = playerListView, titleUIViewData = titleView as TitleSelectionMenuUIViewData, title3DViewData = titleView as TitleSelectionMenu3DViewData };
        behaviours = new List<MonoBehaviour> { bootstrap.networkManager, avatarHandler, threeD ? pagedContent : null, bootstrap };
        // The local avatar spawns before any Start, so its OnAvatarReady fires before anything
        // made in TitleBootstrap.Start exists.
        Spawn(1);
    }

    public void Start()
    {
        Call("OnEnable");
        Call("Start");
        Frame();
    }

    /// <summary>
    /// Calls the method of that name on each of the scene's MonoBehaviours that has one.
    /// </summary>
    public void Call(string method)
    {
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Finds a public or private instance method of that name and calls it without
            // arguments; behaviours without one, and the null slot, are skipped.
            behaviour?.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    private void Frame()
    {
        Time.deltaTime = frameTime;
        // Queued Photon messages go out before Update, so a property change queued by a command
        // reaches NetworkManager's listeners before the menus tick.
        PhotonNetwork.DispatchIncomingCommands();
        Call("Update");
    }

    private void Spawn(int actorNumber)
    {
        var avatar = new PlayerData { photonView = new PhotonView { CreatorActorNr = actorNumber }, titleLabel = new TextComponentReference() };
        avatars.Add(avatar);
        avatarHandler.AddAvatar(avatar);
    }

    public void Run(string command)
    {
        // At most three words, so a joining name may hold spaces; an empty line leaves no first
        // word and throws.
        string[] words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                // A button that is not interactable, as during the cool-down, ignores the press.
                TitleSelectionEntryData entry = titleView.titleEntries[int.Parse(words[1])];
                (entry as TitleSelectionUIEntryData)?.titleButton.Press();
                (entry as TitleSelection3DEntryData)?.titleButton.Click(new RGXR_Device());
                break;
            case "next":
            case "prev":
                var view3D = (TitleSelectionMenu3DViewData)titleView;
                (words[0] == "next" ? view3D.nextButton : view3D.previousButton).Click(new RGXR_Device());
                break;
            case "wait":
                // The frame count is rounded up, so wait 0.15 runs 2 frames and wait 0.9 runs 9.
                for (int frame = 0; frame < double.Parse(words[1]) / frameTime; frame++)
                {
                    Frame();
                }
                break;
            case "join":
                // The entrance is only queued; the list sees the new player on the next frame.
                PhotonNetwork.AddPlayer(new Player(int.Parse(words[1]), words[2]));
                break;
            case "title":
                // What player N's own client does when it picks a title.
                new PlayerManager().SetPlayerTitleKey(int.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty);
                break;
            case "spawn":
                Spawn(int.Parse(words[1]));
                break;
            default:
                Console.WriteLine("unknown command");
                break;
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder($"current title: {titleView.currentTitleLabel.text}\n");
        foreach (TitleSelectionEntryData entry in titleView.titleEntries)
        {
            bool enabled = (entry as TitleSelectionUIEntryData)?.titleButton.interactable ?? ((TitleSelection3DEntryData)entry).titleButton.IsInteractable;
            // Only 3D entries are paged, so only they report shown or hidden.
            string page = entry is TitleSelection3DEntryData ? entry.gameObject.activeSelf ? ", shown" : ", hidden" : "";
            screen.Append($"entry {entry.index}: {entry.titleLabel.text}{(entry.selectedMarker.activeSelf ? " (marked)" : "")}, button {(enabled ? "on" : "off")}{page}\n");
        }
        foreach (PlayerListEntryData player in playerListView.playerEntries.Values)
        {
            screen.Append($"player {player.nameLabel.text}: {player.secondaryInfoLabel.text}\n");
        }
        foreach (PlayerData avatar in avatars)
        {
            screen.Append($"avatar of {avatar.photonView.CreatorActorNr}: {avatar.titleLabel.text}\n");
        }
        return screen.Append('\n').ToString();
    }
}
