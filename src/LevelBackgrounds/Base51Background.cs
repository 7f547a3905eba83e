/*
 * Draws the Base51 level background: a starfield behind two columns of three pads that scroll
 * downward and wrap, each with lights that rotate. A dock can also slide in and end the scrolling.
 * Update advances the starfield and both columns, then runs a state machine. In SCROLLING, a
 * non-preview screen waits for the static isReachingEnd flag and moves to GETTING_TO_END. There
 * dockOffset climbs from -1000 to 0, after which AT_END freezes the pads and the starfield. Draw
 * expects the batch to be begun, switches it to additive blending for the light beams, and leaves
 * it begun for the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    public class Base51Background : BackgroundRenderer
    {
        public enum ScreenID { PREVIEW, LEFT, RIGHT };
        ScreenID screen;
        /// <summary>
        /// Static, so one flag is shared by every instance, and each new instance resets it to
        /// false.
        /// </summary>
        public static bool isReachingEnd;

        const float topPadSpeed = 2.1f;
        const float lightRotSpeed = -0.03f;

        /// <summary>
        /// A pad stores only its light angle; its position comes from its array index and the
        /// column's top Y.
        /// </summary>
        struct Base51Pad 
        {
            public float lightRotation;
        }
        enum State { SCROLLING, GETTING_TO_END, AT_END };
        State currentState;

        float dockOffset = 0;

        /// <summary>
        /// The two columns start 200 pixels apart so their pads wrap on different updates.
        /// </summary>
        float leftTopPadY = -400;
        Base51Pad[] leftPads = new Base51Pad[3];

        float rightTopPadY = -200;
        Base51Pad[] rightPads = new Base51Pad[3];

        SpaceBackground spaceBg = new SpaceBackground(1.05f);

        public Base51Background(ScreenID screen)
        {
            this.screen = screen;
            isReachingEnd = false;
            currentState = State.SCROLLING;

            // Uses leftPads.Length for both arrays, which both hold three pads.
            for (int i = 0; i < leftPads.Length; i++)
            {
                // Each light starts at a random whole-degree angle from 0 to 179.
                leftPads[i].lightRotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(180));
                rightPads[i].lightRotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(180));
            }

        }

        public override void Update(GameTime gameTime)
        {
            spaceBg.Update(gameTime);
            checkPadsPosition(ref leftTopPadY, ref leftPads);
            checkPadsPosition(ref rightTopPadY, ref rightPads);

            switch (currentState)
            { 
                case State.GETTING_TO_END:
                    dockOffset += topPadSpeed;

                    // Comparing with -topPadSpeed stops the dock before it passes 0. Starting at
                    // -1000, it reaches -0.4 after 476 updates and then snaps to 0.
                    if (dockOffset > -topPadSpeed)
                    {
                        dockOffset = 0;
                        spaceBg.stopScrolling();
                        currentState = State.AT_END;
                    }
                    break;
                case State.SCROLLING:
                    // The preview screen never ends, so it scrolls forever.
                    if (screen != ScreenID.PREVIEW)
                    {
                        if (isReachingEnd)
                        {
                            currentState = State.GETTING_TO_END;
                            dockOffset = -1000;
                        }
                    }
                    break;
            }
        }

        private void checkPadsPosition(ref float topPadY, ref Base51Pad[] array)
        {
            // Lights keep turning even after the pads stop moving.
            for (int i = 0; i < array.Length; i++)
                array[i].lightRotation += lightRotSpeed;

            //pad is at end, no worries
            if (currentState == State.AT_END)
                return;

            topPadY += topPadSpeed;
            // Scrolling continues until the top pad's Y reaches 0, for example -1.2 + 2.1 = 0.9.
            if (topPadY < 0)
                return;

            //swap!
            Base51Pad tmp = array[array.Length - 1];
            for (int i = array.Length - 1; i > 0; i--)
                array[i] = array[i - 1];
            array[0] = tmp;
            topPadY -= 400;
        }
        private void drawLights(SpriteBatch sb, Point padPt, Base51Pad pad)
        {
            // Right screen lights are red; left and preview lights are blue.
            var color = screen == ScreenID.RIGHT ? new Color(120, 0, 10) : new Color(20, 40, 240);

            // The lights pivot about a fixed point on the 200x400 pad sprite.
            var originPoint = new Point(padPt.X + 103, padPt.Y + 222);

            for (int i = 0; i < 2; i++)
            {
                // Two beams are drawn half a turn apart.
                float rot = pad.lightRotation + i * MathHelper.Pi;
                // The glow sits 55 pixels along the beam's direction.
                Vector2 offset = Vector2.Transform(new Vector2(55, 0), Matrix.CreateRotationZ(rot));

                sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),
                        new Rectangle(originPoint.X + (int)offset.X, originPoint.Y + (int)offset.Y, 150, 150),
                        null, color * 0.75f, 0, new Vector2(46, 46), SpriteEffects.None, 0);

                // The beam's origin is the middle of its left edge, so it sweeps around the pivot
                // point.
                sb.Draw(WorldSpriteHashtable.GetSprite("background/base51-light"),
                        new Rectangle(originPoint.X, originPoint.Y, 202, 139),
                        null, color, rot, new Vector2(0, 74), SpriteEffects.None, 0);
            }

        }
        private void drawLighter(SpriteBatch sb, Point padPt, Base51Pad pad)
        {
            var originPoint = new Point(padPt.X + 103, padPt.Y + 222);

            sb.Draw(WorldSpriteHashtable.GetSprite("background/base51-lighter"),
                    new Rectangle(originPoint.X, originPoint.Y, 74, 58),
                    null, Color.White, pad.lightRotation, new Vector2(37, 29), SpriteEffects.None, 0);


        }

        public override void Draw(SpriteBatch sb)
        {
            spaceBg.Draw(sb);

            for (int i = 0; i < leftPads.Length; i++)
                sb.Draw(WorldSpriteHashtable.GetSprite("background/base51-base"),
                        new Rectangle(10, (int)leftTopPadY + i * 400, 200, 400), Color.White);

            for (int i = 0; i < rightPads.Length; i++)
                sb.Draw(WorldSpriteHashtable.GetSprite("background/base51-base2"),
                        new Rectangle(320, (int)rightTopPadY + i * 400, 200, 400), Color.White);

            sb.End();
            // The batch restarts with additive blending so the glows and beams brighten what lies
            // beneath them.
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            for (int i = 0; i < leftPads.Length; i++)
                drawLights(sb, new Point(10, (int)leftTopPadY + i * 400), leftPads[i]);

            for (int i = 0; i < rightPads.Length; i++)
                drawLights(sb, new Point(320, (int)rightTopPadY + i * 400), rightPads[i]);

            sb.End();
            // The lighter caps and dock use default blending, and this batch is left open for the
            // caller to end.
            sb.Begin();

            for (int i = 0; i < leftPads.Length; i++)
                drawLighter(sb, new Point(10, (int)leftTopPadY + i * 400), leftPads[i]);

            for (int i = 0; i < rightPads.Length; i++)
                drawLighter(sb, new Point(320, (int)rightTopPadY + i * 400), rightPads[i]);


            // The dock appears once the end sequence starts; at dockOffset 0 it sits at the top
            // with its shadow 210 pixels lower.
            if (currentState != State.SCROLLING)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("base51/dock-shadow"), new Rectangle(0, (int)dockOffset + 210, 530, 250), Color.White * 0.8f);
                // Only LEFT and RIGHT screens reach this point, since the preview never leaves
                // SCROLLING.
                Texture2D dockTxt = screen == ScreenID.LEFT ? WorldSpriteHashtable.GetSprite("base51/dock-left") : WorldSpriteHashtable.GetSprite("base51/dock-right");
                sb.Draw(dockTxt, new Rectangle(-10, (int)dockOffset, 550, 220), Color.White);
            }
        }
    }
}
