// Stand-in for Photon (PUN, Realtime and its server): one in-process room. What the server would
// send is queued and reaches the callback targets when the host calls DispatchIncomingCommands.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Hashtable
    {
    }
}

namespace Photon.Realtime
{
    public class Player
    {
        public Player(int actorNumber, string nickName)
        {
            ActorNumber = actorNumber;
            NickName = nickName;
        }

        public int ActorNumber { get; }
        public string NickName { get; }
        public Hashtable CustomProperties { get; } = new Hashtable();

        /// <summary>Merges the properties and tells every client in the room.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (System.Collections.DictionaryEntry property in propertiesToSet)
            {
                CustomProperties[property.Key] = property.Value;
            }
            PhotonNetwork.Send(target => target.OnPlayerPropertiesUpdate(this, propertiesToSet));
            return true;
        }
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps);
    }
}

namespace Photon.Pun
{
    public class PhotonView : UnityEngine.MonoBehaviour
    {
        public int CreatorActorNr;
    }

    public static class PhotonNetwork
    {
        private static readonly List<IInRoomCallbacks> callbackTargets = new List<IInRoomCallbacks>();
        private static readonly Queue<Action<IInRoomCallbacks>> incoming = new Queue<Action<IInRoomCallbacks>>();
        private static readonly List<Player> players = new List<Player>();

        public static Player LocalPlayer { get; private set; }
        public static Player[] PlayerList => players.ToArray();

        public static void AddCallbackTarget(object target)
        {
            callbackTargets.Add((IInRoomCallbacks)target);
        }

        /// <summary>Host: a new room holding the local player and the players already in it.</summary>
        public static void EnterRoom(Player localPlayer, params Player[] otherPlayers)
        {
            callbackTargets.Clear();
            incoming.Clear();
            players.Clear();
            players.Add(LocalPlayer = localPlayer);
            players.AddRange(otherPlayers);
        }

        /// <summary>Host: a remote player enters the room.</summary>
        public static void AddPlayer(Player player)
        {
            players.Add(player);
            Send(target => target.OnPlayerEnteredRoom(player));
        }

        internal static void Send(Action<IInRoomCallbacks> message)
        {
            incoming.Enqueue(message);
        }

        /// <summary>Host: delivers what has arrived, as the network loop does each frame.</summary>
        public static void DispatchIncomingCommands()
        {
            while (incoming.Count > 0)
            {
                Action<IInRoomCallbacks> message = incoming.Dequeue();
                foreach (IInRoomCallbacks target in callbackTargets.ToList())
                {
                    message(target);
                }
            }
        }
    }
}
