/*
 * Registers itself as a Photon callback target when enabled and re-raises the player-entered and
 * property-update callbacks as events; listeners hear of them only when PhotonNetwork dispatches
 * its queued messages, and nothing arrives before OnEnable has run.
 */
using System;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Bowser
{
    /// <summary>
    /// Hands Photon's room callbacks on to the game as events.
    /// </summary>
    public class NetworkManager : MonoBehaviour, IInRoomCallbacks
    {
        public event Action<Player, ExitGames.Client.Photon.Hashtable> onPlayerPropertiesUpdate;
        public event Action<Player> onPlayerEnteredRoom;

        private void OnEnable()
        {
            PhotonNetwork.AddCallbackTarget(this);
        }

        public void OnPlayerEnteredRoom(Player newPlayer)
        {
            onPlayerEnteredRoom?.Invoke(newPlayer);
        }

        public void OnPlayerPropertiesUpdate(Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
        {
            onPlayerPropertiesUpdate?.Invoke(targetPlayer, changedProps);
        }
    }
}
