using System;
using System.Collections.Generic;
using Bowser.Menus;
using Fidelity.Localization;
using Photon.Pun;
using UnityEngine;

namespace Bowser
{
    /// <summary>
    /// A player's avatar, with the label over it that shows the player's title.
    /// </summary>
    public class PlayerData : MonoBehaviour
    {
        public PhotonView photonView;
        public TextComponentReference titleLabel;
    }

    /// <summary>
    /// Keeps the spawned avatars by their creator's actor number.
    /// </summary>
    public class AvatarHandler : MonoBehaviour
    {
        private readonly Dictionary<int, PlayerData> avatars = new Dictionary<int, PlayerData>();

        public event Action<PlayerData> OnAvatarReady;

        /// <summary>
        /// Called with each avatar as it spawns.
        /// </summary>
        public void AddAvatar(PlayerData avatar)
        {
            avatars[avatar.photonView.CreatorActorNr] = avatar;
            OnAvatarReady?.Invoke(avatar);
        }

        public PlayerData TryGettingAvatar(int actorNumber)
        {
            avatars.TryGetValue(actorNumber, out PlayerData avatar);
            return avatar;
        }

        public void SetTitle(PlayerData playerData, string titleKey, bool isLocalPlayer)
        {
            playerData.titleLabel.text = Locale.Instance.GetString(titleKey);
        }
    }
}
