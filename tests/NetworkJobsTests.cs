/*
 * Drives the challenge-friends pages and the network marketer through simulated sign-in, invites
 * and remote gamers, then checks what the simulated Guide prints and what crosses the session. The
 * constructor soft-resets to the title, sets the player's save aside behind a blank one and points
 * Console output at a StringWriter, so the Guide's lines can be asserted on. Dispose undoes each
 * of these in roughly reverse order, from the awardment and marketer statics through the session
 * to the save, and ends by writing the set-aside save back to disk. Packets are plain sequences of
 * Int32 written and read in order by the Send and Receive helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using SpaceTennis.MainMenu;
using SpaceTennis.NetworkMarket;
using SpaceTennis.Worldmap;
using Xunit;

namespace SpaceTennis.Tests
{
    /// <summary>Jobs 8 (CHALLENGE FRIENDS) and 9 (network score challenge), the stand-in playing the other console.</summary>
    public class NetworkJobsTests : GameTest, IDisposable
    {
        /// <summary>
        /// The writer Console used before the test, kept so Dispose can put it back.
        /// </summary>
        readonly TextWriter console = Console.Out;
        /// <summary>
        /// Collects every line the simulated Guide writes during the test; asserts search its whole
        /// text.
        /// </summary>
        readonly StringWriter guide = new StringWriter();
        /// <summary>
        /// Every simulated remote gamer a test creates is added here so Dispose can make each one
        /// leave the session.
        /// </summary>
        readonly List<LocalNetworkGamer> remotes = new List<LocalNetworkGamer>();
        /// <summary>
        /// The save present at construction; Dispose puts it back and writes it out again.
        /// </summary>
        SaveGameData ownSave;

        public NetworkJobsTests(GameFixture fixture) : base(fixture)
        {
            Game1.softReset();
            // Waits at most 900 frames for the title to ask for START before touching the save.
            RunUntil(() => Static(typeof(MainMenuHandler), "currentState").ToString() == "PRESS_START", 900, "title screen");
            ownSave = SaveGameHandler.gameData;
            // Tests change levels, scores and invited tags on this blank save, so the set-aside
            // data stays as it was.
            SaveGameHandler.gameData = SaveGameHandler.makeBlankGameData();
            // From here on, Console output lands in the guide writer rather than the original
            // console.
            Console.SetOut(guide);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            // Trial mode goes back on, since the tests here switch it off to reach the challenge
            // menu.
            Guide.SimulateTrialMode(true);
            // Re-enables holding awardments aside, clears the NOT_FOREVER_ALONE that the
            // idle-session test earns, empties any queued pop-ups and sets the handler idle, so no
            // pop-up carries into the next test.
            SetStatic(typeof(AwardmentHandler), "isTempAwardment", true);
            ((bool[])Static(typeof(AwardmentHandler), "tempAwardments"))[(int)Awardment.NOT_FOREVER_ALONE] = false;
            (Static(typeof(AwardmentHandler), "displayAwardmentQueue") as Queue<Awardment>)?.Clear();
            SetStatic(typeof(AwardmentHandler), "currentState", "IDLE");
            // Remote gamers leave before the session is disposed and cleared.
            foreach (LocalNetworkGamer g in remotes)
                NetworkSession.SimulateRemoteLeave(g);
            (Static(typeof(NetworkViralMarketer), "networkSession") as NetworkSession)?.Dispose();
            SetStatic(typeof(NetworkViralMarketer), "networkSession", null);
            // SESSION_MADE is the state the marketer returns to after each invite screen in these
            // tests.
            SetStatic(typeof(NetworkViralMarketer), "currentState", "SESSION_MADE");
            // Signs out all four player slots, so a later test starts with nobody signed in.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                SignedInGamer.SimulateSignOut(i);
            // Rebuilds the menus and soft-resets, then waits up to 600 frames for the save handler
            // to be idle before the saved data is swapped back.
            MainMenuHandler.Initialize();
            Game1.softReset();
            RunUntil(SaveGameHandler.inDoneState, 600, "save written");
            SaveGameHandler.gameData = ownSave;
            // Writes the restored save and waits again, so the file ends the test holding the data
            // that was there before it.
            SaveGameHandler.offThreadSaveGame();
            RunUntil(SaveGameHandler.inDoneState, 600, "save restored");
        }

        /// <summary>
        /// Sets a static field of any visibility. For an enum-typed field, value must be the member
        /// name as a string, parsed with Enum.Parse; for example "IDLE" becomes that enum member.
        /// Any other value is stored as given.
        /// </summary>
        static void SetStatic(Type type, string name, object value)
        {
            FieldInfo f = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(null, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
        }

        void TapUntil(Buttons button, Func<bool> condition)
        {
            // Checks the condition before each tap and taps at most 300 times. A condition already
            // true means no tap at all; if it is still false after that, the assert fails with the
            // button's name.
            for (int i = 0; i < 300 && !condition(); i++)
                Tap(button);
            Assert.True(condition(), "not reached by tapping " + button);
        }

        string Page()
        {
            // The page shown by SendInvite, as a string such as "1".
            return (string)Static(typeof(SendInvite), "screenDisplayStr");
        }

        /// <summary>From "Press START", through the main menu (not in trial) to the first page of CHALLENGE FRIENDS.</summary>
        void EnterChallengeFriends()
        {
            Tap(Buttons.Start);
            // Moves down the first menu until its selected entry reads "challenge", then presses A
            // until the game flow is in CHALLENGE.
            TapUntil(Buttons.DPadDown, () => MainMenuHandler.menus[0].getSelected() == "challenge");
            TapUntil(Buttons.A, () => GameFlowHandler.currentState == GameFlowHandler.State.CHALLENGE);
            RunUntil(() => Static(typeof(SendInvite), "currentState").ToString() == "DISPLAY", 300, "challenge pages");
        }

        string Marketer()
        {
            return Static(typeof(NetworkViralMarketer), "currentState").ToString();
        }

        static void Send(LocalNetworkGamer from, NetworkGamer to, params int[] data)
        {
            // Each int goes into the packet as an Int32 in the given order, sent reliably to one
            // gamer.
            PacketWriter w = new PacketWriter();
            foreach (int i in data)
                w.Write(i);
            from.SendData(w, SendDataOptions.Reliable, to);
        }

        int[] Receive(LocalNetworkGamer at, int count, out NetworkGamer sender)
        {
            // Waits at most 10 frames for a packet, reads one, then reads exactly count Int32
            // values from it; sender reports who sent it.
            RunUntil(() => at.IsDataAvailable, 10, "packet for " + at.Gamertag);
            PacketReader r = new PacketReader();
            at.ReceiveData(r, out sender);
            return Enumerable.Range(0, count).Select(_ => r.ReadInt32()).ToArray();
        }

        LocalNetworkGamer AcceptInviteFrom(string gamertag)
        {
            // The simulated host is tracked before the invite is accepted, so Dispose makes it
            // leave even if the next assert fails.
            LocalNetworkGamer host = NetworkSession.SimulateRemoteHost(gamertag);
            remotes.Add(host);
            NetworkSession.SimulateInviteAccepted(host.Session);
            // Accepting the invite must move the game flow to NETWORK_INVITE at once, with no
            // frames run in between.
            Assert.Equal(GameFlowHandler.State.NETWORK_INVITE, GameFlowHandler.currentState);
            return host;
        }

        [Fact]
        public void ChallengeFriendsSignsInPagesAndSendsAGameInvite()
        {
            // Out of trial, so the main menu lets the player into CHALLENGE FRIENDS.
            Guide.SimulateTrialMode(false);
            EnterChallengeFriends();
            // Entering the pages signs in Player 1.
            Assert.Contains("[Guide] Signed in: Player 1", guide.ToString());
            Assert.Equal("1", Page());
            Tap(Buttons.DPadRight);
            Tap(Buttons.DPadRight);
            Assert.Equal("3", Page());
            // Pressing right on the last page, 3, sends a game invite from One and leaves the page
            // at 3.
            Tap(Buttons.DPadRight);
            Assert.Contains("[Guide] Game invite from One", guide.ToString());
            Assert.Equal("3", Page());
            Tap(Buttons.DPadLeft);
            Assert.Equal("2", Page());
            // B leaves for the main menu; entering again starts back on page 1 rather than the
            // page that was left.
            Tap(Buttons.B);
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.MAIN_MENU, 120, "back to the menu");
            // The menu still has "challenge" selected, so only A is needed to re-enter.
            TapUntil(Buttons.A, () => GameFlowHandler.currentState == GameFlowHandler.State.CHALLENGE);
            RunUntil(() => Static(typeof(SendInvite), "currentState").ToString() == "DISPLAY", 300, "challenge pages");
            Assert.Equal("1", Page());
        }

        [Fact]
        public void WithoutGoldABragMessageGoesAndWithoutMessagingNothingDoes()
        {
            Guide.SimulateTrialMode(false);
            // Two unlocked levels with scores 500 and 900. The brag message must name 900 and
            // level 1's name, not 500 and level 0.
            SaveGameHandler.gameData.unlockedLevels = 2;
            SaveGameHandler.gameData.hiScores[0] = 500;
            SaveGameHandler.gameData.hiScores[1] = 900;
            EnterChallengeFriends();
            GamerPrivileges privileges = Gamer.SignedInGamers[PlayerIndex.One].Privileges;
            // With online sessions not allowed, the last-page press sends a message to nobody in
            // place of a game invite.
            privileges.AllowOnlineSessions = false;
            Tap(Buttons.DPadRight);
            Tap(Buttons.DPadRight);
            Tap(Buttons.DPadRight);
            Assert.Contains("[Guide] Message from One to (nobody): I scored 900 pts on " + LevelPreviewHandler.getLevelName(1),
                guide.ToString());
            Assert.DoesNotContain("Game invite", guide.ToString());
            Assert.Equal("3", Page());

            // With communication blocked as well, returning to page 3 and pressing right again
            // adds nothing to the Guide's output; the length taken before that press shows it.
            privileges.AllowCommunication = GamerPrivilegeSetting.Blocked;
            Tap(Buttons.DPadLeft);
            Tap(Buttons.DPadRight);
            int sent = guide.ToString().Length;
            Tap(Buttons.DPadRight);
            Assert.Equal("3", Page());
            Assert.Equal(sent, guide.ToString().Length);
        }

        [Fact]
        public void IdleSessionAnswersWithTheScoresAndTheInvitedConsoleShowsThem()
        {
            SaveGameData save = SaveGameHandler.gameData;
            // Hi scores are 1000, 2000 … 8000 and extra hi scores 50 … 55, so each position in the
            // answer can be told apart.
            save.unlockedLevels = 3;
            for (int i = 0; i < 8; i++)
                save.hiScores[i] = 1000 * (i + 1);
            for (int i = 0; i < 6; i++)
                save.extraHiScores[i] = 50 + i;
            // Signs in Player 1 so this console has a gamer in the idle session.
            Guide.ShowSignIn(1, false);

            // A friend joins the idle session and asks (INVITE_RECEIVED = 0); the answer is
            // INVITE_SENDER_SCORES = 1, unlocked levels, the 8 hi scores, the 6 extra hi scores.
            LocalNetworkGamer friend = NetworkSession.SimulateRemoteJoin("Friend");
            remotes.Add(friend);
            Send(friend, friend.Session.Host, 0);
            // The answer has 16 values: 1, then 3, then 8 hi scores, then 6 extra ones (2 + 8 +
            // 6).
            int[] scores = Receive(friend, 16, out _);
            Assert.Equal(new[] { 1, 3 }.Concat(save.hiScores).Concat(save.extraHiScores), scores);
            // Answering also records the asker's gamertag in the save and gives NOT_FOREVER_ALONE.
            Assert.Equal(1, save.invitedTagsLength);
            Assert.Equal("Friend", save.invitedTags[0]);
            Assert.True(AwardmentHandler.alreadyHasAwardment(Awardment.NOT_FOREVER_ALONE));

            // This console accepts a rival's invite, asks, and is answered with that packet.
            LocalNetworkGamer rival = AcceptInviteFrom("Rival");
            NetworkGamer joiner;
            // After accepting, this console sends the host a single 0.
            Assert.Equal(new[] { 0 }, Receive(rival, 1, out joiner));
            // Index 3 holds the second hi score (2000); changing it to 777 shows that the
            // challenger screen takes its data from the packet and not from this console's save.
            scores[3] = 777;
            Send(rival, joiner, scores);
            // Waits at most 5 frames for the challenger screen to accept the packet.
            RunUntil(() => Marketer() == "INVITE_DISPLAY_VALID", 5, "challenger screen");
            SaveGameData shown = (SaveGameData)Static(typeof(NetworkViralMarketer), "inviteHostData");
            Assert.Equal("Rival", Static(typeof(NetworkViralMarketer), "inviteHostGamertag"));
            Assert.Equal(3, shown.unlockedLevels);
            Assert.Equal(scores.Skip(2).Take(8), shown.hiScores);
            Assert.Equal(scores.Skip(10), shown.extraHiScores);
            Frames(1);
            // The level view starts at 0; left wraps to 3 and right wraps back to 0.
            Tap(Buttons.DPadLeft);
            Assert.Equal(3, (int)Static(typeof(NetworkViralMarketer), "levelViewIndex"));
            Tap(Buttons.DPadRight);
            Assert.Equal(0, (int)Static(typeof(NetworkViralMarketer), "levelViewIndex"));
            // A closes the screen, returning the marketer to SESSION_MADE and the game to the main
            // menu.
            Tap(Buttons.A);
            Assert.Equal("SESSION_MADE", Marketer());
            Assert.Equal(GameFlowHandler.State.MAIN_MENU, GameFlowHandler.currentState);
        }

        void PromotionalScreenUntilA()
        {
            // Waits at most 5 frames for the promotional screen, then A must close it back to
            // SESSION_MADE.
            RunUntil(() => Marketer() == "INVITE_DISPLAY_INVALID", 5, "promotional screen");
            Tap(Buttons.A);
            Assert.Equal("SESSION_MADE", Marketer());
        }

        [Fact]
        public void AFailedJoinNoLevelsOrAHostThatLeavesShowsThePromotionalScreen()
        {
            // Nobody signed in, so joining fails.
            AcceptInviteFrom("Rival1");
            // With no gamer signed in, the join fails and the promotional screen follows.
            PromotionalScreenUntilA();

            // A packet with another command is dropped; then the host has no unlocked level.
            Guide.ShowSignIn(1, false);
            LocalNetworkGamer rival = AcceptInviteFrom("Rival2");
            NetworkGamer joiner;
            Receive(rival, 1, out joiner);
            // A reply whose first value is 0 and not 1 is dropped: three frames later the marketer
            // is still waiting for data.
            Send(rival, joiner, 0);
            Frames(3);
            Assert.Equal("INVITE_RECEIVE_DATA", Marketer());
            // Command 1 with zero unlocked levels and all scores 0 also ends on the promotional
            // screen.
            Send(rival, joiner, new[] { 1, 0 }.Concat(new int[14]).ToArray());
            PromotionalScreenUntilA();

            // The host leaves before answering.
            rival = AcceptInviteFrom("Rival3");
            Receive(rival, 1, out joiner);
            // The host leaves after the request but before any reply.
            NetworkSession.SimulateRemoteLeave(rival);
            PromotionalScreenUntilA();
        }
    }
}
