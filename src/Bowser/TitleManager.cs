/*
 * Keeps each player's title in step across the saved setting, the network, avatars and the player
 * list. Start copies the saved key to the local player and subscribes to property updates and
 * avatar readiness; End removes both handlers. A changed b_player_title property updates that
 * player's avatar, if it exists, and their list row. When a remote avatar becomes ready, it pulls
 * that player's stored key. The list is updated only after SetAsPlayerSecondaryInfoProvider has
 * supplied its controller.
 */
using System.Collections;
using Bowser.Core;
using Bowser.Menus;
using Bowser.Settings;
using Fidelity.Localization;
using Photon.Realtime;

namespace Bowser
{
    public class TitleManager : ILogicLifecycle<TitleManager>, IPlayerSecondaryInfoProvider
    {
        private NetworkManager networkManager;
        private AvatarHandler avatarHandler;
        private PlayerManager playerManager;
        private Setting<string> avatarTitleKeySetting;

        private const string customTitlePropertyKey = "b_player_title";

        public TitleManager(NetworkManager networkManager, AvatarHandler avatarHandler, PlayerManager playerManager, Setting<string> avatarTitleKeySetting)
        {
            this.networkManager = networkManager;
            this.avatarHandler = avatarHandler;
            this.playerManager = playerManager;
            this.avatarTitleKeySetting = avatarTitleKeySetting;
        }

        public TitleManager Start()
        {
            // Seeds the local player's title from the saved setting before any handlers are
            // attached.
            playerManager.SetPlayerTitleKey(playerManager.LocalPlayerActorNumber, avatarTitleKeySetting.value);

            networkManager.onPlayerPropertiesUpdate += OnPlayerPropertiesUpdate;
            avatarHandler.OnAvatarReady += OnAvatarReady;

            return this;
        }

        public void End()
        {
            networkManager.onPlayerPropertiesUpdate -= OnPlayerPropertiesUpdate;
            avatarHandler.OnAvatarReady -= OnAvatarReady;
        }

        private PlayerListMenuViewController playerListMenuViewController;

        public void SetAsPlayerSecondaryInfoProvider(PlayerListMenuViewController playerListMenuViewController)
        {
            playerListMenuViewController.AddPlayerSecondaryInfoProvider(this);
            this.playerListMenuViewController = playerListMenuViewController;

            // Fills in the titles of players who are already in the room at registration time.
            foreach (PlayerManager.NetworkedPlayer player in playerManager.PlayersInRoom)
            {
                OnPlayerEntryAdded(player.actorNumber);
            }
        }

        public string GetTitleKey()
        {
            return avatarTitleKeySetting.value;
        }

        public void SetTitleKey(string newTitleKey)
        {
            // The key is saved locally first, then handed to the player manager for the local
            // actor.
            avatarTitleKeySetting.SetValue(newTitleKey);
            playerManager.SetPlayerTitleKey(playerManager.LocalPlayerActorNumber, newTitleKey);
        }

        private void OnPlayerPropertiesUpdate(Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
        {
            // This lookup runs once, before the loop, and may return null when that player's
            // avatar is not ready.
            PlayerData avatar = avatarHandler.TryGettingAvatar(targetPlayer.ActorNumber);

            foreach (DictionaryEntry changedProp in changedProps)
            {
                // Only the title property matters; other changed properties are skipped.
                if (changedProp.Key.ToString() == customTitlePropertyKey)
                {
                    string titleKey = changedProp.Value.ToString();

                    // The player list is updated whether or not the avatar exists, so the list and
                    // the avatar, once ready, show the same title.
                    if (avatar != null)
                    {
                        bool isLocalPlayer = targetPlayer.ActorNumber == playerManager.LocalPlayerActorNumber;
                        SetTitleInAvatar(avatar, titleKey, isLocalPlayer);
                    }

                    SetPlayerListSecondaryInfo(targetPlayer.ActorNumber, titleKey);
                }
            }
        }

        private void OnAvatarReady(PlayerData avatar)
        {
            int actorNumber = avatar.photonView.CreatorActorNr;
            bool isLocalPlayer = actorNumber == playerManager.LocalPlayerActorNumber;

            // The local avatar is skipped here; only remote avatars get their title when they
            // become ready.
            if (isLocalPlayer)
            {
                return;
            }

            PlayerData player = avatarHandler.TryGettingAvatar(actorNumber);

            // Reads the title the player manager holds for that actor, rather than any value
            // carried by the avatar.
            string titleKey = playerManager.GetPlayerTitleKey(actorNumber);

            SetTitleInAvatar(player, titleKey, isLocalPlayer);
        }

        public void SetTitleInAvatar(PlayerData playerData, string titleKey, bool isLocalPlayer)
        {
            avatarHandler.SetTitle(playerData, titleKey, isLocalPlayer);
        }

        /// <summary>
        /// Looks up the actor's stored key and shows it in their list row.
        /// </summary>
        public void OnPlayerEntryAdded(int actorNumber)
        {
            SetPlayerListSecondaryInfo(actorNumber, playerManager.GetPlayerTitleKey(actorNumber));
        }

        private void SetPlayerListSecondaryInfo(int actorNumber, string titleKey)
        {
            // Does nothing until the list controller is registered, and localizes the key before
            // showing it.
            if (playerListMenuViewController != null)
            {
                playerListMenuViewController.TrySettingPlayerSecondaryInfo(actorNumber, Locale.GetInstance().GetString(titleKey));
            }
        }
    }
}
