/*
 * Tracks which of the 11 awardments the player holds, and plays a banner animation when one is
 * newly earned. Awards given while the game reports a trial go into a session flag array. Once
 * Update sees the game is out of trial, those flags are merged into the save data, and later
 * awards are merged as they arrive. giveAwardment queues each new award, and Update steps a state
 * machine that opens a banner, shows the front award's medal and name, then closes the banner
 * before taking the next one. Update must run before giveAwardment, because Update allocates the
 * session array, and Draw renders whatever state Update has reached.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis {
    public static class AwardmentHandler {
        /// <summary>
        /// Earned flags indexed by the Awardment value, allocated with 11 entries on the first
        /// Update; it holds every award given in this session, in trial or not.
        /// </summary>
        private static bool[] tempAwardments = null;
        /// <summary>
        /// True until Update first sees the game out of trial; while it is true, giveAwardment
        /// records flags only here and leaves the save data alone.
        /// </summary>
        private static bool isTempAwardment = true;
        /// <summary>
        /// Awards waiting for their banner, created on the first giveAwardment; each banner
        /// dequeues one.
        /// </summary>
        private static Queue<Awardment> displayAwardmentQueue = null;

        private enum State {
            IDLE,
            OPEN_AWARD,
            AWARDMENT_UNLOCK,
            CLOSE_AWARD
        }
        private static State currentState = State.IDLE;
        /// <summary>
        /// Counts Update calls while the medal is on screen.
        /// </summary>
        private static int frame = 0;
        /// <summary>
        /// Width in pixels of the banner's stretched middle, rising by 20 per Update while opening
        /// and falling by 20 while closing.
        /// </summary>
        private static int awardmentWidth = 0;
        private static Color awardmentBgColour = new Color(20, 60, 20);

        private static string currentAwardName = null;
        private static Texture2D currentAwardMedal = null;

        private const int awardmentBgY = 570;

        /// <summary>
        /// Gives the display name, condition text and medal sprite for an award; any value outside
        /// the 11 handled cases throws, so a new enum value needs a case here.
        /// </summary>
        public static void getDetails(Awardment award, out string name, out string condition, out Texture2D medal) {
            switch (award) {
                case Awardment.THREEBIE:
                    name = "Threebie";
                    condition = "Score over 300,000";
                    medal = WorldSpriteHashtable.GetSprite("awardment2");
                    break;
                case Awardment.FOUR_SCORE:
                    name = "Four Score";
                    condition = "Score over 400,000";
                    medal = WorldSpriteHashtable.GetSprite("awardment5");
                    break;
                case Awardment.HIGH_FIVE:
                    name = "High Five";
                    condition = "Score over 500,000";
                    medal = WorldSpriteHashtable.GetSprite("awardment3");
                    break;
                case Awardment.SING_A_SONG_OF_SIX:
                    name = "Sing A Song Of Six";
                    condition = "Score over 600,000";
                    medal = WorldSpriteHashtable.GetSprite("awardment1");
                    break;
                case Awardment.I_WILL_SURVIVE:
                    name = "I Will Survive";
                    condition = "Clear level, no deaths or misses";
                    medal = WorldSpriteHashtable.GetSprite("awardment5");
                    break;
                case Awardment.Y_DID_I_DO_THAT:
                    name = "Y Did I Do That?";
                    condition = "Clear whole level while holding down Y button";
                    medal = WorldSpriteHashtable.GetSprite("awardment2");
                    break;
                case Awardment.STRAIGHT_A:
                    name = "Straight-A";
                    condition = "Score over 400,000 in all levels in 1 Player";
                    medal = WorldSpriteHashtable.GetSprite("awardment3");
                    break;
                case Awardment.NOT_FOREVER_ALONE:
                    name = "Not Forever Alone";
                    condition = "1 Fast Friend in Challenge Friends mode";
                    medal = WorldSpriteHashtable.GetSprite("awardment5");
                    break;
                case Awardment.CHICK_MAGNET:
                    name = "Chick Magnet";
                    condition = "5 Fast Friends in Challenge Friends mode";
                    medal = WorldSpriteHashtable.GetSprite("awardment3");
                    break;
                case Awardment.MR_POPULAR:
                    name = "Mr Popular";
                    condition = "10 Fast Friends in Challenge Friends mode";
                    medal = WorldSpriteHashtable.GetSprite("awardment1");
                    break;
                case Awardment.SUPER_CELEBRITY:
                    name = "Super Celebrity";
                    condition = "25 Fast Friends in Challenge Friends mode";
                    medal = WorldSpriteHashtable.GetSprite("awardment4");
                    break;

                default:
                    throw new Exception("Unrecognised awardment");
            }
        }

        /// <summary>
        /// An award counts as held if it is set in either the session flags or the loaded save
        /// data, so a trial award that has not yet been merged still blocks a repeat.
        /// </summary>
        public static bool alreadyHasAwardment(Awardment award) {
            if (tempAwardments != null && tempAwardments[(int)award])
                return true;
            if (SaveGameHandler.gameData != null && SaveGameHandler.gameData.awardments[(int)award])
                return true;
            return false;
        }

        /// <summary>
        /// Merges by OR only: a set session flag sets the saved flag, and nothing is ever cleared.
        /// It does nothing until both the session array and the save data exist, and it copies
        /// every set flag on each call, so flags skipped while save data was missing are caught on
        /// a later call.
        /// </summary>
        private static void syncAwardments() {
            if (tempAwardments == null || SaveGameHandler.gameData == null)
                return;

            for (int i = 0; i < tempAwardments.Length; i++) {
                if (tempAwardments[i])
                    SaveGameHandler.gameData.awardments[i] = true;
            }
        }

        public static void giveAwardment(Awardment award) {
            // Returning here keeps a held award from being queued and shown twice.
            if (alreadyHasAwardment(award)) return;

            // Relies on Update having already allocated tempAwardments.
            tempAwardments[(int)award] = true;
            // Outside trial each new award goes straight into the save data; inside trial it waits
            // for the merge in Update.
            if (!isTempAwardment)
                syncAwardments();

            if (displayAwardmentQueue == null)
                displayAwardmentQueue = new Queue<Awardment>();
            displayAwardmentQueue.Enqueue(award);
        }

        public static void Update(GameTime gameTime) {
            if (tempAwardments == null)
                tempAwardments = new bool[11];
            // Runs once, on the first Update after trial ends; after that, giveAwardment merges
            // new awards itself.
            if (isTempAwardment && !GameFlowHandler.inTrial()) {
                //bring the temp awardments into the game
                syncAwardments();
                isTempAwardment = false;
            }

            switch (currentState) {
                case State.IDLE:
                    // Leaves IDLE only when something is queued, and the sound plays once per
                    // banner as it starts to open.
                    if (displayAwardmentQueue != null && displayAwardmentQueue.Count > 0) {
                        awardmentWidth = 0;
                        currentState = State.OPEN_AWARD;
                        SpaceTennis.Audio.MusicHandler.playSoundEffect("awardment");
                    }
                    break;
                case State.OPEN_AWARD:
                    awardmentWidth += 20;
                    // Opening takes 26 updates: 25 steps reach 500, which is not over 500, so the
                    // 26th reaches 520, and then the award is dequeued and its details loaded.
                    if (awardmentWidth > 500) {
                        Awardment thisAwardment = displayAwardmentQueue.Dequeue();
                        string condition;
                        getDetails(thisAwardment, out currentAwardName, out condition, out currentAwardMedal);
                        frame = 0;
                        currentState = State.AWARDMENT_UNLOCK;
                    }
                    break;
                case State.AWARDMENT_UNLOCK:
                    frame ++;
                    // The medal stays up for 231 updates, since frame must pass 230.
                    if (frame > 230) {
                        currentState = State.CLOSE_AWARD;
                    }
                    break;
                case State.CLOSE_AWARD:
                    awardmentWidth -= 20;
                    // From 520 the bar closes to 0 in 26 steps; back in IDLE, the next queued
                    // award starts on the following update.
                    if (awardmentWidth <= 0)
                        currentState = State.IDLE;
                    break;
            }
        }

        public static void Draw(SpriteBatch sb) {
            if (currentState == State.IDLE) return;

            // Background opacity is 0.9 once the bar is 400 wide or more and scales down below
            // that; for example, width 200 gives 200 / 400 * 0.9 = 0.45, so the banner fades as it
            // grows and shrinks.
            float dip = 0.9f;
            if (awardmentWidth < 400)
                dip = 1.0f * awardmentWidth / 400 * 0.9f;
            Color dippedAwardmentBg = awardmentBgColour * dip;

            // The banner is centred on x = 640, with a 40-pixel corner on each side (the right one
            // mirrored) and the white pixel stretched across the current width between them; at
            // width 520 it spans x 340 to 940.
            sb.Draw(
                WorldSpriteHashtable.GetSprite("awardmentbgcorner"),
                new Rectangle(640 - awardmentWidth / 2 - 40, awardmentBgY, 40, 81),
                dippedAwardmentBg);
            sb.Draw(
                WorldSpriteHashtable.GetSprite("awardmentbgcorner"),
                new Rectangle(640 + awardmentWidth / 2, awardmentBgY, 40, 81),
                null,
                dippedAwardmentBg,
                0f,
                new Vector2(0, 0),
                SpriteEffects.FlipHorizontally,
                0);
            sb.Draw(
                WorldSpriteHashtable.GetSprite("whitepixel"),
                new Rectangle(640 - awardmentWidth / 2, awardmentBgY, awardmentWidth, 81),
                dippedAwardmentBg);

            // Medal and text appear only while the banner is fully open, because the name and
            // medal are loaded at the end of opening.
            if (currentState == State.AWARDMENT_UNLOCK) {
                sb.Draw(
                    currentAwardMedal,
                    new Rectangle(400, 580, 28, 60),
                    Color.White);

                sb.DrawString(
                    FontHandler.smallText,
                    "AWARDMENT UNLOCKED",
                    new Vector2(450, 570),
                    new Color(165, 250, 165));

                sb.DrawString(
                    FontHandler.smallText,
                    currentAwardName,
                    new Vector2(450, 610),
                    new Color(165, 250, 165));
            }
        }

        /// <summary>
        /// Thresholds are cumulative, so 10 invited tags gives the 1, 5 and 10 awards in one call,
        /// and giveAwardment skips the ones already held. Save data must be loaded, since it is
        /// read here without a null check.
        /// </summary>
        public static void checkNetworkMarketAwardment() {
            int fastFriends = SaveGameHandler.gameData.invitedTagsLength;
            if (fastFriends >= 1)
                giveAwardment(Awardment.NOT_FOREVER_ALONE);
            if (fastFriends >= 5)
                giveAwardment(Awardment.CHICK_MAGNET);
            if (fastFriends >= 10)
                giveAwardment(Awardment.MR_POPULAR);
            if (fastFriends >= 25)
                giveAwardment(Awardment.SUPER_CELEBRITY);
        }
    }
}
