/*
 * Animates a backdrop of nine coloured neon trails moving across a 530 × 600 area over a dark
 * fill. Every trail drifts down at scrollSpeed and also moves at trailSpeed in its own direction.
 * Once a trail is far enough past an edge, redoTrail respawns it just outside the edge it will
 * enter from, with a new random direction and colour. Draw ends the caller's sprite batch, clears
 * the screen and draws the trails with additive blending, then reopens the batch with default
 * settings, so it must be called between Begin and End.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    public class NeonBackground : BackgroundRenderer
    {
        private enum NeonDirection { UP, DOWN, LEFT, RIGHT }
        private struct NeonTrail
        {
            public Vector2 point;
            public NeonDirection travelDir;
            public Color tint;
        }

        /// <summary>
        /// Palette from which each spawned or respawned trail takes a random colour.
        /// </summary>
        private static Color[] allColours = {
            new Color(140,030,130),
            new Color(030,130,130),
            new Color(130,030,040),
            new Color(040,130,050),
            new Color(130,110,030)
        };

        /// <summary>
        /// Every trail moves down by this much each update whatever its direction, so per update a
        /// DOWN trail moves 6.8 down and an UP trail only 3.2 up.
        /// </summary>
        private const float scrollSpeed = 1.8f;
        private const float trailSpeed = 5.0f;
        private NeonTrail[] trails;

        public NeonBackground()
        {
            trails = new NeonTrail[9];
            for (int i = 0; i < trails.Length; i++)
            {
                redoTrail(i, true);
            }
        }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].point.Y += scrollSpeed;

                switch (trails[i].travelDir)
                {
                    case NeonDirection.DOWN:
                        trails[i].point.Y += trailSpeed;
                        // The thresholds lie far beyond the area because the drawn tail reaches up
                        // to 500 pixels behind the point; for example, a LEFT trail is recycled
                        // only once its point passes x = -500.
                        if (trails[i].point.Y > 750 + 350) { redoTrail(i, false); continue; }
                        break;
                    case NeonDirection.UP:
                        trails[i].point.Y -= trailSpeed;
                        if (trails[i].point.Y < 0 - 500) { redoTrail(i, false); continue; }
                        break;
                    case NeonDirection.LEFT:
                        trails[i].point.X -= trailSpeed;
                        if (trails[i].point.X < 0 - 500) { redoTrail(i, false); continue; }
                        break;
                    case NeonDirection.RIGHT:
                        trails[i].point.X += trailSpeed;
                        if (trails[i].point.X > 530 + 500) { redoTrail(i, false); continue; }
                        break;
                }
            }
        }

        /// <summary>
        /// Picks a new direction and then a start point. With initial set, the point can be
        /// anywhere in or around the area, so the screen starts populated; otherwise it lies just
        /// outside the edge the trail enters from. A new colour is picked on every call.
        /// </summary>
        private void redoTrail(int index, bool initial)
        {
            trails[index].travelDir = (NeonDirection)(StaticUtilities.getRNG().Next(4));

            if (initial)
            {
                trails[index].point.X = StaticUtilities.getRNG().Next(0 - 50, 530 + 50);
                trails[index].point.Y = StaticUtilities.getRNG().Next(0 - 100, 600 - 50);
            }
            else
            {
                switch (trails[index].travelDir)
                {
                    case NeonDirection.DOWN:
                        trails[index].point.X = StaticUtilities.getRNG().Next(530);
                        // Random.Next excludes its upper bound, so Y falls in -50..-2, just above
                        // the top edge.
                        trails[index].point.Y = StaticUtilities.getRNG().Next(0 - 50, 0 - 1);
                        break;
                    case NeonDirection.UP:
                        trails[index].point.X = StaticUtilities.getRNG().Next(530);
                        trails[index].point.Y = StaticUtilities.getRNG().Next(600 + 1, 600 + 50);
                        break;
                    case NeonDirection.LEFT:
                        trails[index].point.X = StaticUtilities.getRNG().Next(530 + 1, 530 + 50);
                        // Next(600) - 160 puts horizontal trails at Y from -160 to 439.
                        trails[index].point.Y = StaticUtilities.getRNG().Next(600) - 160;
                        break;
                    case NeonDirection.RIGHT:
                        trails[index].point.X = StaticUtilities.getRNG().Next(0 - 50, 0 - 1);
                        trails[index].point.Y = StaticUtilities.getRNG().Next(600) - 160;
                        break;
                }
            }

            trails[index].tint = allColours[StaticUtilities.getRNG().Next(allColours.Length)];
        }

        public override void Draw(SpriteBatch sb)
        {
            // The caller's batch is ended so that the clear and the additive blend state can be
            // applied; with additive blending, overlapping trails add their colours and brighten.
            sb.End();
            sb.GraphicsDevice.Clear(new Color(10, 10, 20));

            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            for (int i = 0; i < trails.Length; i++)
            {
                // RIGHT keeps rotation 0, the sprite's own orientation; DOWN, LEFT and UP turn it
                // by a quarter, a half and three quarters of a turn.
                float rotating = 0;

                switch (trails[i].travelDir)
                {
                    case NeonDirection.DOWN:
                        rotating = (float)(Math.PI / 2);
                        break;
                    case NeonDirection.UP:
                        rotating = (float)(Math.PI / 2) * 3;
                        break;
                    case NeonDirection.LEFT:
                        rotating = (float)Math.PI;
                        break;
                }

                // Origin (500, 25) places the trail's point at the right end and vertical middle
                // of the 500 × 51 sprite, so the rest of the sprite extends behind the point in
                // every rotation.
                sb.Draw(
                    WorldSpriteHashtable.GetSprite("background/neon-tail"),
                    new Rectangle((int)trails[i].point.X, (int)trails[i].point.Y, 500, 51),
                    null, trails[i].tint,
                    rotating,
                    new Vector2(500, 25), SpriteEffects.None, 0f);
            }
            // Reopens a default batch so the caller's later draws and its own End still work.
            sb.End();
            sb.Begin();
        }
    }
}
