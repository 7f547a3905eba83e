// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Net (Xbox LIVE sessions), which MonoGame lacks: sessions live
// in this process, packets go from gamer to gamer, no network. Simulate* are test-only: they play the other console.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType { Local, SystemLink, PlayerMatch, Ranked }

    public enum SendDataOptions { None, Reliable }

    public class NetworkSessionProperties { }

    public class InviteAcceptedEventArgs : EventArgs { }

    public class NetworkSessionEndedEventArgs : EventArgs { }

    /// <summary>
    /// Values are kept as ints in a list, unlike XNA's PacketWriter, which is a BinaryWriter of
    /// bytes; only Write(int) exists, and SendData empties it.
    /// </summary>
    public class PacketWriter
    {
        internal readonly List<int> data = new List<int>();

        public void Write(int value)
        {
            data.Add(value);
        }
    }

    public class PacketReader
    {
        internal readonly Queue<int> data = new Queue<int>();

        public int ReadInt32()
        {
            return data.Dequeue();
        }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer() { }

        public bool IsLocal { get; internal set; }
        public NetworkSession Session { get; internal set; }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        readonly Queue<KeyValuePair<NetworkGamer, int[]>> inbox = new Queue<KeyValuePair<NetworkGamer, int[]>>();

        public bool IsDataAvailable
        {
            get { return inbox.Count > 0; }
        }

        /// <summary>
        /// This does nothing in this stub, while XNA turns voice to that gamer on or off.
        /// </summary>
        public void EnableSendVoice(NetworkGamer remoteGamer, bool enable) { }

        /// <summary>
        /// The options are ignored here. Each packet is queued, in order and never lost, for the
        /// recipient, or for every other gamer when the recipient is null. In XNA, None may lose or
        /// reorder packets.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            int[] packet = data.data.ToArray();
            data.data.Clear();
            foreach (LocalNetworkGamer g in Session.gamers)
            {
                if (g != this && (recipient == null || g == recipient))
                    g.inbox.Enqueue(new KeyValuePair<NetworkGamer, int[]>(this, packet));
            }
        }

        public void ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, int[]> packet = inbox.Dequeue();
            data.data.Clear();
            foreach (int i in packet.Value)
                data.data.Enqueue(i);
            sender = packet.Key;
        }
    }

    public class AvailableNetworkSession
    {
        internal NetworkSession session;
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list) : base(list) { }
    }

    public class NetworkSession : IDisposable
    {
        static readonly List<NetworkSession> live = new List<NetworkSession>();
        static NetworkSession invited;

        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        internal readonly List<LocalNetworkGamer> gamers = new List<LocalNetworkGamer>();
        bool ended, endReported;

        public bool AllowHostMigration { get; set; }
        public NetworkGamer Host { get; private set; }

        public IList<LocalNetworkGamer> LocalGamers
        {
            get { return gamers.Where(g => g.IsLocal).ToList(); }
        }

        LocalNetworkGamer Add(string gamertag, bool isLocal)
        {
            LocalNetworkGamer g = new LocalNetworkGamer { Gamertag = gamertag, IsLocal = isLocal, Session = this };
            gamers.Add(g);
            Host = Host ?? g;
            return g;
        }

        static NetworkSession AddSignedIn(NetworkSession session, int maxLocalGamers)
        {
            int n = 0;
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four && n < maxLocalGamers; i++)
            {
                if (Gamer.SignedInGamers[i] != null)
                {
                    session.Add(Gamer.SignedInGamers[i].Gamertag, true);
                    n++;
                }
            }
            if (n == 0)
                throw new InvalidOperationException("No gamer is signed in.");
            return session;
        }

        /// <summary>
        /// The session type and maxGamers are ignored in this stub, so no gamer limit is enforced
        /// as it is in XNA.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            NetworkSession session = AddSignedIn(new NetworkSession(), maxLocalGamers);
            live.Add(session);
            return session;
        }

        /// <summary>
        /// All three arguments are ignored. Only sessions whose host is not local, such as those
        /// SimulateRemoteHost makes, are listed.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers,
            NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(live.Where(s => !s.Host.IsLocal)
                .Select(s => new AvailableNetworkSession { session = s }).ToList());
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            if (availableSession.session.ended)
                throw new InvalidOperationException("The session has ended.");
            return AddSignedIn(availableSession.session, 4);
        }

        public static NetworkSession JoinInvited(int maxLocalGamers)
        {
            if (invited == null || invited.ended)
                throw new InvalidOperationException("No invite to join.");
            return AddSignedIn(invited, maxLocalGamers);
        }

        public void Update()
        {
            if (ended && !endReported && gamers.Any(g => g.IsLocal))
            {
                endReported = true;
                SessionEnded?.Invoke(this, new NetworkSessionEndedEventArgs());
            }
        }

        void Leave(IEnumerable<NetworkGamer> leaving)
        {
            bool hostLeft = leaving.Contains(Host);
            gamers.RemoveAll(g => leaving.Contains(g));
            if (gamers.Count == 0 || (hostLeft && !AllowHostMigration))
                ended = true;
            else if (hostLeft)
                Host = gamers[0];
            if (ended)
                live.Remove(this);
        }

        public void Dispose()
        {
            Leave(LocalGamers);
        }

        public static LocalNetworkGamer SimulateRemoteHost(string gamertag)
        {
            NetworkSession session = new NetworkSession();
            live.Add(session);
            return session.Add(gamertag, false);
        }

        public static LocalNetworkGamer SimulateRemoteJoin(string gamertag)
        {
            return live.Last(s => s.Host.IsLocal).Add(gamertag, false);
        }

        public static void SimulateRemoteLeave(LocalNetworkGamer gamer)
        {
            gamer.Session.Leave(new NetworkGamer[] { gamer });
        }

        public static void SimulateInviteAccepted(NetworkSession session)
        {
            invited = session;
            InviteAccepted?.Invoke(null, new InviteAcceptedEventArgs());
        }
    }
}
