/*
 * Runs a small invite exchange over an Xbox LIVE network session and shows a challenge screen from
 * what comes back. A signed-in player keeps an idle session open and answers any joining invitee
 * with its unlocked-level count and high-score tables. A player who accepts an invite leaves that
 * idle session, joins the inviter's session, asks for those scores, then returns to an idle
 * session of their own. UpdateAlways must be called every frame to pump the session and move the
 * `currentState` machine forward. Draw renders the resulting screen from the same static fields
 * the update steps fill in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using SpaceTennis.Audio;
using SpaceTennis.MainMenu;
using System.Diagnostics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Worldmap;

namespace SpaceTennis.NetworkMarket {
    public static class NetworkViralMarketer {
        /// <summary>
        /// The one session this class owns; null whenever none is open. Every method checks or
        /// replaces it, and leaveSession is the only place that disposes it.
        /// </summary>
        private static NetworkSession networkSession = null;
        /// <summary>
        /// Shared by every send. Each message is written into it just before the matching SendData
        /// call.
        /// </summary>
        private static PacketWriter packetWriter = new PacketWriter();
        private static PacketReader packetReader = new PacketReader();

        public const bool networkDebugMode = false;
        /// <summary>
        /// Passed to NetworkSession.Create as the total gamer limit of an idle session.
        /// </summary>
        private const int maxOnline = 4;

        /// <summary>
        /// Sent as the leading Int32 of every packet, and read first by readNetworkData to pick how
        /// the rest is parsed.
        /// </summary>
        private enum NetworkCommands {
            INVITE_RECEIVED, INVITE_SENDER_SCORES
        }

        /// <summary>
        /// As a static enum field, `currentState` starts at its zero value, CREATE_NEW_SESSION, so
        /// the first UpdateAlways call opens an idle session.
        /// </summary>
        private enum State {
            CREATE_NEW_SESSION,
            SESSION_MADE,
            ACCEPT_INVITE,
            INVITE_RECEIVE_DATA,
            INVITE_DONE,

            INVITE_DISPLAY_VALID,
            INVITE_DISPLAY_INVALID,
            DBG_SESSION_MADE,
            DBG_GOT_INVITE,
            DBG_EXCEPTION    
        }
        private static State currentState;
        private static NetworkSessionType sessionType;

        /// <summary>
        /// Starts false when an invite is accepted and becomes true only after a scores packet
        /// arrives with at least one unlocked level; INVITE_DONE uses it to choose the valid or
        /// invalid screen.
        /// </summary>
        private static bool inviteValidData;
        private static string inviteHostGamertag;
        private static SaveGameData inviteHostData;
        private static Texture2D inviteHostGamerpic;
        private static int flashFrame;
        /// <summary>
        /// Level index shown on the valid challenge screen, running from 0 to
        /// `inviteHostData.unlockedLevels` inclusive.
        /// </summary>
        private static int levelViewIndex;

        private static Exception except;
        private static int dbgMsgX;

        public static void Initialize() {

            // Both handlers are static and stay subscribed, so Initialize should run once to avoid
            // attaching them twice.
            NetworkSession.InviteAccepted += new EventHandler<InviteAcceptedEventArgs>(InviteAcceptedEventHandler);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInHandler);

            sessionType = NetworkSessionType.PlayerMatch;
            reconnectIfNecessary();
        }

        public static void reconnectIfNecessary() {
            createNewIdleSession();
        }

        public static bool hasSession() {
            return networkSession != null;
        }

        /// <summary>
        /// Called every frame, even outside the invite screens, so the idle session keeps answering
        /// invitees.
        /// </summary>
        public static void UpdateAlways(GameTime gameTime) {

            // Pumping the session first lets packets and session events that arrived since the
            // last frame be seen by the reads below.
            if (networkSession != null) {
                networkSession.Update();
            }

            switch (currentState) {
                case State.CREATE_NEW_SESSION:
                    createNewIdleSession();
                    currentState = State.SESSION_MADE;
                    break;

                case State.SESSION_MADE:
                    readNetworkData(NetworkCommands.INVITE_RECEIVED);
                    break;

                // Reached from InviteAcceptedEventHandler. A null session means JoinInvited failed
                // or the session ended, so the exchange is skipped and ends on the invalid screen.
                case State.ACCEPT_INVITE:
                    if (networkSession == null) {
                        currentState = State.INVITE_DONE;
                        break;
                    }
                    // The state moves on before sending, so the request is sent once per local
                    // gamer and not again on later frames.
                    currentState = State.INVITE_RECEIVE_DATA;
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers) {
                        gamer.EnableSendVoice(networkSession.Host, false);
                        packetWriter.Write((int) NetworkCommands.INVITE_RECEIVED);
                        gamer.SendData(packetWriter, SendDataOptions.Reliable, networkSession.Host);
                    }
                    break;

                case State.INVITE_RECEIVE_DATA:
                    if (networkSession == null) {
                        currentState = State.INVITE_DONE;
                        break;
                    }
                    // Waits frame by frame for the inviter's scores; readNetworkData itself sets
                    // INVITE_DONE when they arrive.
                    readNetworkData(NetworkCommands.INVITE_SENDER_SCORES);
                    break;

                case State.INVITE_DONE:
                    // The inviter's session is no longer needed once the scores are held in
                    // fields, so it is disposed and this player's own idle session is opened
                    // again.
                    leaveSession();
                    createNewIdleSession();
                    GridscanBackground.setBackground("mainmenu/greybg");
                    GridscanBackground.reset();
                    levelViewIndex = 0;
                    currentState = inviteValidData ? State.INVITE_DISPLAY_VALID : State.INVITE_DISPLAY_INVALID;
                    break;

                case State.INVITE_DISPLAY_VALID:
                    AllControllerHandler.Update();
                    // Left and right wrap around. With unlockedLevels = 3 the index cycles through
                    // 0..3: right from 3 gives (3 + 1) % 4 = 0, and left from 0 jumps to 3.
                    if (AllControllerHandler.pressedLeft()) {
                        MusicHandler.playSoundEffect("andmenuhover");
                        levelViewIndex--;
                        if (levelViewIndex < 0) {
                            levelViewIndex = inviteHostData.unlockedLevels;
                        }
                    } else if (AllControllerHandler.pressedRight()) {
                        MusicHandler.playSoundEffect("andmenuhover");
                        levelViewIndex = (levelViewIndex + 1) % (inviteHostData.unlockedLevels + 1);
                    }
                    UpdateDisplays();
                    break;

                case State.INVITE_DISPLAY_INVALID:
                    UpdateDisplays();
                    break;

                // Debug path: polls for invites once player one is signed in, and pressing Y on
                // the keyboard joins the first session found instead of waiting for an invite.
                case State.DBG_SESSION_MADE:
                    if (SignedInGamer.SignedInGamers[PlayerIndex.One] == null) {
                        break;
                    }
                    createNewIdleSession();
                    if (readNetworkData(NetworkCommands.INVITE_RECEIVED)) {
                        currentState = State.DBG_GOT_INVITE;
                    }
                    if (Keyboard.GetState().IsKeyDown(Keys.Y)) {
                        leaveSession();
                        AvailableNetworkSessionCollection results = NetworkSession.Find(sessionType, 1, null);
                        if (results.Count > 0) {
                            networkSession = NetworkSession.Join(results[0]);
                            HookIntoEvents();
                            currentState = State.ACCEPT_INVITE;
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Shared by both display states. Pressing A on any of the four controllers clears the
        /// inviter's data and returns to SESSION_MADE before the game soft-resets.
        /// </summary>
        private static void UpdateDisplays() {
            GridscanBackground.Update();
            flashFrame++;

            // The loop relies on PlayerIndex.One through Four being consecutive enum values.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++) {
                if (ButtonHandler.isControllerPressedA(playerIndex, true)) {
                    inviteHostGamerpic = null;
                    inviteHostData = null;
                    currentState = State.SESSION_MADE;
                    Game1.softReset();
                }
            }
        }

        public static void Draw(SpriteBatch sb) {
            if (currentState == State.INVITE_DISPLAY_INVALID || currentState == State.INVITE_DISPLAY_VALID) {
                GridscanBackground.Draw(sb);
                FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(100, 60, 1080, 600), new Color(10, 10, 10), new Color(30, 30, 30));
                // Pulses the warning text. The sine term swings between -0.3 and 0.3, so alpha
                // moves between 0.4 and 1.0, one cycle taking about 63 update frames.
                float thisAlpha = (float)Math.Sin(flashFrame / 10f) * 0.3f + 0.7f;
                sb.DrawString(FontHandler.bigText, "WARNING - CHALLENGER APPROACHING", new Vector2(250, 70), new Color(240, 50, 60) * thisAlpha);
                sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), new Rectangle(800, 565, 40, 40), Color.White);
                sb.DrawString(FontHandler.smallText, ": Start Galratec", new Vector2(840, 570), MainMenuHandler.textColour);
            }


            switch (currentState) {
                case State.INVITE_DISPLAY_INVALID:
                    sb.DrawString(FontHandler.smallText, "You were invited by a friend to play Galratec. \nIn this fast-paced game of alertness and adventure, will you attain \nthe highest scores and unlock the most levels out of your circle \nof Xbox LIVE friends?", new Vector2(140, 200), MainMenuHandler.textColour);

                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(380, 410, 100, 70), new Color(180, 180, 240));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(380, 410, 100, 70), Color.White);

                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(820, 440, 100, 70), new Color(160, 200, 165));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(820, 440, 100, 70), Color.White);

                    sb.Draw(WorldSpriteHashtable.GetSprite("trailexample"), new Rectangle(520, 440, 184, 24), Color.White);

                    DetailedHelp.drawGalratec(sb, new Vector2(700, 457));

                    break;
                case State.INVITE_DISPLAY_VALID:
                    
                    // The picture stays null when it could not be fetched, and the gamertag is
                    // then drawn alone.
                    if (inviteHostGamerpic != null) {
                        sb.Draw(inviteHostGamerpic, new Rectangle(610, 120, 60, 60), Color.White);
                    }
                    // Centres the gamertag on x = 640 by subtracting half its measured width.
                    sb.DrawString(FontHandler.smallText, inviteHostGamertag, new Vector2(640 - FontHandler.smallText.MeasureString(inviteHostGamertag).X / 2, 180), MainMenuHandler.textColour);

                    sb.DrawString(FontHandler.smallText, "...has challenged you to beat their high scores. Are you going to take \nthat sort of arrogance? Here are your friend's high score \ntables. Beat these scores so you can brag back!", new Vector2(140, 240), MainMenuHandler.textColour);

                    sb.DrawString(FontHandler.smallText, "Level", new Vector2(250, 370), MainMenuHandler.textColour);
                    // Shows the index one-based, so index 0 reads as level 1.
                    DigitPainter.drawNumber(sb, new Point(300, 420), levelViewIndex + 1, MainMenuHandler.textColour);
                    for (int i = 0; i < 2; i++) {
                        // Draws two copies of the arrow 100 px apart; the first is mirrored so
                        // they point left and right around the level number.
                        sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(235 + i * 100, 425, 17, 27), null, Color.White, 0f, Vector2.Zero, i == 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
                    }
                    sb.DrawString(FontHandler.smallText, LevelPreviewHandler.getLevelName(levelViewIndex), new Vector2(235, 485), MainMenuHandler.textColour);

                    sb.DrawString(FontHandler.smallText, "High Score", new Vector2(750, 370), MainMenuHandler.textColour);
                    DigitPainter.drawNumber(sb, new Point(880, 420), inviteHostData.getHiScore(false, levelViewIndex), MainMenuHandler.textColour);

                    sb.DrawString(FontHandler.smallText, "Left/Right: View more scores", new Vector2(140, 570), MainMenuHandler.textColour);

                    break;

            }
        }

        /// <summary>
        /// Leaves any current session first, since this player can only be in one. If JoinInvited
        /// throws, `networkSession` stays null and the next ACCEPT_INVITE update routes straight to
        /// INVITE_DONE with `inviteValidData` still false.
        /// </summary>
        public static void InviteAcceptedEventHandler(object sender, InviteAcceptedEventArgs e) {

            leaveSession();
            inviteValidData = false;
            currentState = State.ACCEPT_INVITE;

            // Switches the game flow to the invite screens and stops the background song at once,
            // before the join is attempted.
            GameFlowHandler.currentState = GameFlowHandler.State.NETWORK_INVITE;
            MusicHandler.stopBackgroundSong(true);

            try {
                networkSession = NetworkSession.JoinInvited(1);
                HookIntoEvents();
            } catch (Exception) {
                networkSession = null;
            }
        }

        /// <summary>
        /// A newly signed-in gamer gets a chance to open the idle session if an earlier attempt
        /// left none.
        /// </summary>
        public static void SignedInHandler(object sender, SignedInEventArgs e) {
            createNewIdleSession();
        }

        /// <summary>
        /// Run after every create or join, so that when the session ends the field is cleared and
        /// disposed through leaveSession.
        /// </summary>
        public static void HookIntoEvents() {
            networkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(SessionEndedHandler);
        }

        public static void SessionEndedHandler(object sender, NetworkSessionEndedEventArgs e) {
            leaveSession();
        }

        /// <summary>
        /// Does nothing when a session already exists. If creation fails, any exception is
        /// swallowed and the field stays null, so a later call can try again.
        /// </summary>
        private static void createNewIdleSession() {
            if (networkSession == null) {
                try {
                    networkSession = NetworkSession.Create(sessionType, 1, maxOnline);
                    // Passed to the session so that host migration is turned off.
                    networkSession.AllowHostMigration = false;
                    HookIntoEvents();
                } catch (Exception) {

                }
            }
        }

        /// <summary>
        /// Disposing before clearing the field is needed; the null check makes repeated calls
        /// harmless.
        /// </summary>
        private static void leaveSession() {
            if (networkSession != null) {
                networkSession.Dispose();
                networkSession = null;
            }
        }

        /// <summary>
        /// Reads at most one packet per local gamer per call and skips packets sent by local
        /// gamers. Any command other than `expectedCommand` is dropped without reading the rest of
        /// its packet. Returns true only when the expected command was handled.
        /// </summary>
        private static bool readNetworkData(NetworkCommands expectedCommand) {
            bool found = false;

            if (networkSession == null) {
                return false;
            }

            foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers) {
                if (localGamer.IsDataAvailable) {
                    NetworkGamer sender;
                    localGamer.ReceiveData(packetReader, out sender);
                    if (!sender.IsLocal) {
                        // Turns off voice to the remote gamer, as ACCEPT_INVITE does for the host.
                        localGamer.EnableSendVoice(sender, false);

                        NetworkCommands comm = (NetworkCommands) packetReader.ReadInt32();
                        if (comm == expectedCommand) {
                            switch (comm) {
                                // Host side: the invitee is asking for scores. If no save is
                                // loaded, a blank one is used so a reply can still be sent.
                                case NetworkCommands.INVITE_RECEIVED:
                                    SaveGameData thisSave;
                                    if (SaveGameHandler.gameData == null) {
                                        thisSave = SaveGameHandler.makeBlankGameData();
                                    } else {
                                        thisSave = SaveGameHandler.gameData;
                                    }

                                    // Records the invitee's gamertag in this player's save, checks
                                    // the related award and saves before replying.
                                    thisSave.addInvitedTag(sender.Gamertag);
                                    AwardmentHandler.checkNetworkMarketAwardment();
                                    SaveGameHandler.offThreadSaveGame();

                                    // The reply layout is the command, unlockedLevels, every
                                    // hiScores entry, then every extraHiScores entry. The reader
                                    // below loops over the lengths of its own blank save's arrays,
                                    // so both sides must produce arrays of the same lengths for
                                    // the values to line up.
                                    packetWriter.Write((int) NetworkCommands.INVITE_SENDER_SCORES);
                                    packetWriter.Write(thisSave.unlockedLevels);
                                    for (int i = 0; i < thisSave.hiScores.Length; i++) {
                                        packetWriter.Write(thisSave.hiScores[i]);
                                    }
                                    for (int i = 0; i < thisSave.extraHiScores.Length; i++) {
                                        packetWriter.Write(thisSave.extraHiScores[i]);
                                    }
                                    localGamer.SendData(packetWriter, SendDataOptions.Reliable, sender);

                                    found = true;
                                    break;

                                // Invitee side: parses the reply in exactly the order it was
                                // written above.
                                case NetworkCommands.INVITE_SENDER_SCORES:
                                    inviteValidData = true;

                                    inviteHostGamertag = sender.Gamertag;
                                    inviteHostData = SaveGameHandler.makeBlankGameData();
                                    inviteHostData.unlockedLevels = packetReader.ReadInt32();
                                    for (int i = 0; i < inviteHostData.hiScores.Length; i++) {
                                        inviteHostData.hiScores[i] = packetReader.ReadInt32();
                                    }
                                    for (int i = 0; i < inviteHostData.extraHiScores.Length; i++) {
                                        inviteHostData.extraHiScores[i] = packetReader.ReadInt32();
                                    }
                                    // Keeps unlockedLevels a valid hiScores index. With 10 entries
                                    // and 12 received it becomes 9, so the display's level cycling
                                    // cannot go past the table.
                                    if (inviteHostData.unlockedLevels >= inviteHostData.hiScores.Length) {
                                        inviteHostData.unlockedLevels = inviteHostData.hiScores.Length - 1;
                                    }
                                    // A count of zero or less means there is nothing to show, so
                                    // the invalid screen is chosen instead and no gamer picture is
                                    // fetched.
                                    if (inviteHostData.unlockedLevels <= 0) {
                                        inviteValidData = false;
                                    } else {
                                        try {
                                            // The picture is optional. Any failure, such as the
                                            // profile or image not loading, leaves it null and the
                                            // screen skips drawing it.
                                            using (Stream gamerPicStream = sender.GetProfile().GetGamerPicture())
                                                inviteHostGamerpic = Texture2D.FromStream(FieldOfViewHandler.graphicsDev, gamerPicStream);
                                        } catch (Exception) {
                                            inviteHostGamerpic = null;
                                        }
                                    }
                                    // Ends the exchange; the next UpdateAlways call leaves the
                                    // session and picks the screen.
                                    currentState = State.INVITE_DONE;
                                    found = true;
                                    break;
                            }


                        }
                    }
                }
            }

            return found;
        }
        
        /// <summary>
        /// Fills the challenge fields with fixed sample data. Level i gets 64000 * (i + 1) through
        /// setHiScore, so levels 0, 1 and 2 get 64000, 128000 and 192000, and unlockedLevels = 3
        /// lets indices 0..3 be viewed.
        /// </summary>
        private static void debugChallengeScreen() {
            GridscanBackground.reset();
            inviteValidData = true;
            inviteHostGamertag = "DebugOhShi7";
            inviteHostData = SaveGameHandler.makeBlankGameData();
            inviteHostData.unlockedLevels = 3;
            for (int i = 0; i < inviteHostData.hiScores.Length; i++) {
                inviteHostData.setHiScore(false, i, 64000 * (i + 1));
            }
        }

        /// <summary>
        /// Draws the current state name and, in DBG_EXCEPTION, the stored exception's message and
        /// its stack frames.
        /// </summary>
        private static void debugExceptionDisplay(SpriteBatch sb) {
            GamePadState gps = GamePad.GetState(PlayerIndex.One);
            // D-pad left and right move the whole block horizontally by 3 px per call, so long
            // text can be scrolled into view.
            if (gps.IsButtonDown(Buttons.DPadLeft)) {
                dbgMsgX += 3;
            } else if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.DPadRight)) {
                dbgMsgX -= 3;
            }
            sb.DrawString(FontHandler.bigText, currentState.ToString(), new Vector2(90 + dbgMsgX, 80), Color.SkyBlue);
            if (currentState == State.DBG_EXCEPTION) {
                sb.DrawString(FontHandler.smallText, except.Message, new Vector2(90 + dbgMsgX, 130), Color.SkyBlue);
                StackTrace st = new StackTrace(except, true);
                // Each frame gets a 70 px row: the method name, with its file line number 30 px
                // below it.
                for (int i = 0; i < st.FrameCount; i++) {
                    sb.DrawString(FontHandler.smallText, st.GetFrame(i).GetMethod().Name, new Vector2(90 + dbgMsgX, 300 + i * 70), Color.SkyBlue);
                    sb.DrawString(FontHandler.smallText, st.GetFrame(i).GetFileLineNumber().ToString(), new Vector2(90 + dbgMsgX, 330 + i * 70), Color.SkyBlue);
                    
                }
            }
        }

    }
}
