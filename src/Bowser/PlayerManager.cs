/*
 * Reads the room's players from PhotonNetwork and keeps each player's title key as a Photon custom
 * property, so a change made on one client reaches the others as a property update.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace Bowser
{
    /// <summary>
    /// The room's players and the properties the game keeps on them over Photon.
    /// </summary>
    public class PlayerManager
    {
        private const string titlePropertyKey = "b_player_title";

        public class NetworkedPlayer
        {
            public int actorNumber;
            public string nickName;
        }

        public int LocalPlayerActorNumber => PhotonNetwork.LocalPlayer.ActorNumber;

        /// <summary>
        /// Builds fresh copies on each read, so changing them changes nothing in the room.
        /// </summary>
        public IEnumerable<NetworkedPlayer> PlayersInRoom => PhotonNetwork.PlayerList.Select(player => new NetworkedPlayer { actorNumber = player.ActorNumber, nickName = player.NickName });

        public void SetPlayerTitleKey(int actorNumber, string titleKey)
        {
            // An actor not in the room throws here.
            GetPlayer(actorNumber).SetCustomProperties(new Hashtable { { titlePropertyKey, titleKey } });
        }

        /// <summary>
        /// Empty when the player has no title set.
        /// </summary>
        public string GetPlayerTitleKey(int actorNumber)
        {
            // A missing player, a missing property or a non-string value all give an empty string.
            return GetPlayer(actorNumber)?.CustomProperties[titlePropertyKey] as string ?? string.Empty;
        }

        private static Player GetPlayer(int actorNumber)
        {
            return PhotonNetwork.PlayerList.FirstOrDefault(player => player.ActorNumber == actorNumber);
        }
    }
}
