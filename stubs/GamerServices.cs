// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, Guide, marketplace),
// which MonoGame lacks. Nobody is signed in at start; the Guide prints to standard output. Simulate* are test-only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            // Clears IsVisible on every update, so anything this stub shows counts as closed by
            // the next frame, unlike XNA, where the Guide stays visible until the player dismisses
            // it.
            Guide.IsVisible = false;
        }
    }

    public enum MessageBoxIcon { None, Error }

    public enum GamerPrivilegeSetting { Blocked, Everyone }

    public class GuideAlreadyVisibleException : Exception { }

    public static class Guide
    {
        public static bool IsVisible { get; internal set; }
        public static bool IsTrialMode { get; private set; } = true;

        public static void SimulateTrialMode(bool trial)
        {
            IsTrialMode = trial;
        }

        static void Show(string what)
        {
            if (IsVisible)
                throw new GuideAlreadyVisibleException();
            Console.WriteLine("[Guide] " + what);
            IsVisible = true;
        }

        static string Names(IEnumerable<Gamer> recipients)
        {
            return recipients == null ? "(nobody)" : string.Join(", ", recipients.Select(g => g.Gamertag));
        }

        /// <summary>
        /// Signs players into empty slots directly, up to paneCount and at most four, unlike XNA,
        /// which shows a sign-in screen to the player.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Show("Sign in");
            for (int i = 0; i < paneCount && i < 4; i++)
            {
                if (Gamer.SignedInGamers.slots[i] == null)
                    SignedInGamer.SignIn(i);
            }
        }

        /// <summary>
        /// Completes at once with focusButton as the choice and calls the callback before
        /// returning, unlike XNA, which waits for the player to pick a button.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Show(title + ": " + text + " [" + string.Join("/", buttons) + "]");
            TaskCompletionSource<int?> result = new TaskCompletionSource<int?>(state);
            result.SetResult(focusButton);
            callback?.Invoke(result.Task);
            return result.Task;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Show("Marketplace for " + player + ": nothing bought");
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            Show("Message from " + player + " to " + Names(recipients) + ": " + text);
        }

        public static void ShowGameInvite(PlayerIndex player, IEnumerable<Gamer> recipients)
        {
            Show("Game invite from " + player + " to " + Names(recipients));
        }
    }

    public class GamerProfile
    {
        static readonly byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAAAAACPAi4CAAAAKUl" +
            "EQVR42u3MQREAAAwCIKMb3RD77SAA6VEEAoFAIBAIBAKBQCAQfA8G320AeXC6efoAAAAASUVORK5CYII=");

        public Stream GetGamerPicture()
        {
            return new MemoryStream(picture, false);
        }
    }

    public sealed class SignedInGamerCollection
    {
        internal readonly SignedInGamer[] slots = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return slots[(int)index]; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public class FriendCollection : ReadOnlyCollection<Gamer>
    {
        internal FriendCollection() : base(new List<Gamer>()) { }
    }

    public class GamerPrivileges
    {
        // Settable so tests can take privileges away.
        public bool AllowPurchaseContent { get; set; } = true;
        public bool AllowOnlineSessions { get; set; } = true;
        public GamerPrivilegeSetting AllowCommunication { get; set; } = GamerPrivilegeSetting.Everyone;
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer() { }

        public PlayerIndex PlayerIndex { get; internal set; }
        public bool IsSignedInToLive { get; set; } = true;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        /// <summary>
        /// Always empty in this stub, unlike XNA, which lists the gamer's friends.
        /// </summary>
        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }

        internal static void SignIn(int slot)
        {
            SignedInGamer g = new SignedInGamer { Gamertag = "Player " + (slot + 1), PlayerIndex = (PlayerIndex)slot };
            SignedInGamers.slots[slot] = g;
            Console.WriteLine("[Guide] Signed in: " + g.Gamertag);
            SignedIn?.Invoke(null, new SignedInEventArgs(g));
        }

        public static void SimulateSignOut(PlayerIndex index)
        {
            SignedInGamer g = SignedInGamers.slots[(int)index];
            SignedInGamers.slots[(int)index] = null;
            if (g != null)
                SignedOut?.Invoke(null, new SignedOutEventArgs(g));
        }
    }
}
