/*
 * Keeps one player list entry per room player, keyed by actor number: the constructor adds the
 * players already present, and NetworkManager's entered event adds each later one once Photon
 * delivers it. Each entry is an Instantiate copy of the prefab under entriesParent, and providers
 * are told of entries added after they register.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bowser.Menus
{
    public class PlayerListEntryData : MonoBehaviour
    {
        public TextComponentReference nameLabel;
        public TextComponentReference secondaryInfoLabel;
    }

    public class PlayerListMenuViewData : MenuViewData
    {
        public PlayerListEntryData playerEntryPrefab;
        public Transform entriesParent;

        /// <summary>
        /// Filled at runtime, by actor number.
        /// </summary>
        [System.NonSerialized] public Dictionary<int, PlayerListEntryData> playerEntries = new Dictionary<int, PlayerListEntryData>();
    }

    /// <summary>
    /// One entry per player in the room; the providers fill in each entry's secondary info.
    /// </summary>
    public class PlayerListMenuViewController : MenuViewController<PlayerListMenuViewData>
    {
        private readonly List<IPlayerSecondaryInfoProvider> secondaryInfoProviders = new List<IPlayerSecondaryInfoProvider>();

        /// <summary>
        /// Entries for players present now are made before any provider can register, so a provider
        /// has to fill those itself.
        /// </summary>
        public PlayerListMenuViewController(PlayerListMenuViewData viewData, IHandMenuTracking tracking, PlayerManager playerManager, NetworkManager networkManager) : base(viewData, tracking)
        {
            foreach (PlayerManager.NetworkedPlayer player in playerManager.PlayersInRoom)
            {
                AddPlayerEntry(player.actorNumber, player.nickName);
            }

            networkManager.onPlayerEnteredRoom += newPlayer => AddPlayerEntry(newPlayer.ActorNumber, newPlayer.NickName);
        }

        public void AddPlayerSecondaryInfoProvider(IPlayerSecondaryInfoProvider provider)
        {
            secondaryInfoProviders.Add(provider);
        }

        private void AddPlayerEntry(int actorNumber, string nickName)
        {
            PlayerListEntryData entry = Object.Instantiate(ViewData.playerEntryPrefab);
            entry.transform.SetParent(ViewData.entriesParent);
            entry.nameLabel.text = nickName;
            // A second entry for the same actor replaces the first here, while the older copy
            // stays under entriesParent.
            ViewData.playerEntries[actorNumber] = entry;

            // Providers run after the entry is stored, so they can set its info at once.
            foreach (IPlayerSecondaryInfoProvider provider in secondaryInfoProviders)
            {
                provider.OnPlayerEntryAdded(actorNumber);
            }
        }

        public void TrySettingPlayerSecondaryInfo(int actorNumber, string secondaryInfo)
        {
            // Actors with no entry are ignored.
            if (ViewData.playerEntries.TryGetValue(actorNumber, out PlayerListEntryData entry))
            {
                entry.secondaryInfoLabel.text = secondaryInfo;
            }
        }
    }

    public interface IPlayerSecondaryInfoProvider
    {
        void OnPlayerEntryAdded(int actorNumber);
    }
}
