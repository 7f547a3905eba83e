/*
 * Walks player one through signing in and opening the marketplace, one step per Update call, once
 * Reset starts it. It first asks for a sign-in if none is present. It then checks sign-in, online
 * connection and purchase privilege, showing an error box for the first check that fails, or
 * opening the marketplace if all pass. In every case it waits for the guide to close before isDone
 * reports true.
 */
using Microsoft.Xna.Framework.GamerServices;

namespace SpaceTennis.Misc {
    public static class TrialPurchaser {
        private enum State {
            CHECK_SIGN_IN,
            WAIT_SIGN_IN,
            CHECK_AGAIN,
            WAIT_FOR_GUIDE,
            DONE
        }
        /// <summary>
        /// Starts as DONE, so isDone is true until Reset is called.
        /// </summary>
        private static State currentState = State.DONE;
        private static string[] buttons = new string[] { "OK" };

        public static void Reset() {
            currentState = State.CHECK_SIGN_IN;
        }

        private static void showError(string error) {
            Guide.BeginShowMessageBox(
                "Purchase Error",
                error,
                buttons,
                0,
                MessageBoxIcon.Error,
                null, null);
            // The message box is shown with no callback; the flow only waits for the guide to
            // close.
            currentState = State.WAIT_FOR_GUIDE;
        }

        public static bool isDone() {
            return currentState == State.DONE;
        }

        public static void Update() {
            switch (currentState) {
                case State.CHECK_SIGN_IN:
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ControllerHandler.players[0].getIndex()] == null) {
                        try {
                            // Opens a one-pane, online-only sign-in. If the guide is already
                            // showing, the exception is swallowed and the state stays put, so the
                            // next Update tries again.
                            Guide.ShowSignIn(1, true);
                            currentState = State.WAIT_SIGN_IN;
                        } catch (GuideAlreadyVisibleException) { }
                    } else {
                        currentState = State.CHECK_AGAIN;
                    }
                    break;
                case State.WAIT_SIGN_IN:
                    if (!Guide.IsVisible) {
                        currentState = State.CHECK_AGAIN;

                    }
                    break;
                // The checks run again after the sign-in dialog, since the player may have closed
                // it without signing in.
                case State.CHECK_AGAIN:
                    Microsoft.Xna.Framework.PlayerIndex playerIdx = ControllerHandler.players[0].getIndex();
                    Microsoft.Xna.Framework.GamerServices.SignedInGamer signedInGamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[playerIdx];
                    if (signedInGamer == null) {
                        showError("You need to be signed in to purchase content.");
                    } else if (!signedInGamer.IsSignedInToLive) {
                        showError("You are not connected to Xbox LIVE. Open the Guide to connect to Xbox LIVE in order to purchase content.");
                    } else if (!signedInGamer.Privileges.AllowPurchaseContent) {
                        showError("Your gamertag is not allowed to purchase content.");
                    } else {
                        try {
                            // If the guide is already visible, the state is unchanged and the
                            // checks repeat on the next Update.
                            Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(playerIdx);
                            currentState = State.WAIT_FOR_GUIDE;

                        } catch (GuideAlreadyVisibleException) { }

                    }
                    break;
                case State.WAIT_FOR_GUIDE:
                    if (!Guide.IsVisible) {
                        currentState = State.DONE;
                    }
                    break;
            }
        }
    }
}
