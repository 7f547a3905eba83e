/*
 * Renders a vertically scrolling space backdrop for a 530-pixel-wide play column: two tiled
 * starfield layers, a set of rotated nebulae and small stars, each moving down at its own speed.
 * The constructor seeds random positions, Update advances float positions and recycles anything
 * that has fallen below y 630, and Draw paints the layers back to front. All randomness comes from
 * the shared generator in StaticUtilities. stopScrolling freezes every layer by zeroing the speeds
 * while Update and Draw keep running.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    public class SpaceBackground : BackgroundRenderer
    {
        public SpaceBackground() : this(1.0f)
        {
        }

        private float starsSpeed = 1.1f;
        private float bgStarfieldSpeed = 1.0f;
        private float fgStarfieldSpeed = 1.5f;
        /// <summary>
        /// The other two speeds are derived from the background speed, so the layers keep a fixed
        /// parallax ratio and the field initialisers are replaced; with the default 1.0 the stars
        /// move 1.1 and the foreground 1.5 pixels per update.
        /// </summary>
        public SpaceBackground(float bgStarfieldSpeed)
        {
            this.bgStarfieldSpeed = bgStarfieldSpeed;
            starsSpeed = bgStarfieldSpeed * 1.1f;
            fgStarfieldSpeed = bgStarfieldSpeed * 1.5f;

            // Gives a random starting scroll phase and a random horizontal clip from 0 to 599 into
            // the starfield texture, from which Draw samples a 530-wide column.
            starfieldOffset = StaticUtilities.getRNG().Next(500);
            bgStarfieldClipX = StaticUtilities.getRNG().Next(600);

            // Resets with isInitial true scatter the objects over the screen instead of above it,
            // and the nebula reset reads the previous slot, so slots must be filled in index
            // order.
            allNebula = new Nebula[6];
            for (int i = 0; i < allNebula.Length; i++)
            {
                resetNebula(i, true);
            }
            allStar = new BgStar[15];
            for (int i = 0; i < allStar.Length; i++)
            {
                resetStar(i, true);
            }
        }

        public void stopScrolling()
        {
            bgStarfieldSpeed = fgStarfieldSpeed = starsSpeed = 0.0f;
        }

        private float starfieldOffset;
        private float bgStarfieldOffset;
        private int bgStarfieldClipX;
        struct BgStar
        {
            public Rectangle drawRect;
            /// <summary>
            /// Ypos holds the precise float position because drawRect.Y is an int; adding 1.1
            /// straight to the int each frame would truncate and lose the fraction.
            /// </summary>
            public float Ypos;
        }
        struct Nebula
        {
            public string nebulaId;
            public Rectangle drawRect;
            public float rotation;
            public float Ypos;
            public Vector2 origin;
        }
        BgStar[] allStar;
        Nebula[] allNebula;
        public override void Update(GameTime gameTime)
        {
            // Each offset wraps at its layer's tile height, 630 or 720, so the two stacked tiles
            // in Draw repeat without a seam.
            starfieldOffset = (starfieldOffset + starsSpeed) % 630;
            bgStarfieldOffset = (bgStarfieldOffset + bgStarfieldSpeed) % 720;

            for (int i = 0; i < allNebula.Length; i++)
            {
                Rectangle oldRect = allNebula[i].drawRect;
                // drawRect.Y is where the rotation origin lands, so a nebula is recycled only once
                // Y minus its half-diagonal passes 630, which keeps every rotation of it off
                // screen; for the 374x358 image that means Y above about 889. A recycled slot does
                // not move in that frame.
                if (oldRect.Y - pythagoras(allNebula[i].origin.X, allNebula[i].origin.Y) > 630)
                {
                    resetNebula(i, false);
                    continue;
                }
                allNebula[i].Ypos += bgStarfieldSpeed;
                oldRect.Y = (int)allNebula[i].Ypos;
                allNebula[i].drawRect = oldRect;
            }

            for (int i = 0; i < allStar.Length; i++)
            {
                Rectangle oldRect = allStar[i].drawRect;
                if (oldRect.Y > 630)
                {
                    resetStar(i, false);
                    continue;
                }
                allStar[i].Ypos += fgStarfieldSpeed;
                oldRect.Y = (int)allStar[i].Ypos;
                allStar[i].drawRect = oldRect;
            }

        }

        public override void Draw(SpriteBatch sb)
        {
            // Two copies of the 720-tall tile are stacked; with an offset of 100 they sit at y
            // -620 and y 100, covering the screen as the offset wraps.
            for (int i = 0; i < 2; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/starfield"),
                        new Rectangle(0, -720 + (int)bgStarfieldOffset + i * 720, 530, 720),
                        new Rectangle(bgStarfieldClipX, 0, 530, 720),
                        Color.White);
            }
            // This first layer uses the caller's batch settings, and the batch is then restarted
            // with additive blending for the glowing layers, so Draw needs an open batch on entry
            // and leaves a default-begun one on exit.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            for (int i = 0; i < allNebula.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite(allNebula[i].nebulaId), allNebula[i].drawRect, null, Color.White, allNebula[i].rotation, allNebula[i].origin, SpriteEffects.None, 0.0f);
            }

            for (int i = 0; i < 2; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/space-starfield"),
                        new Rectangle(0, -630 + (int)starfieldOffset + i * 630, 530, 630),
                        Color.White);
            }

            Color StarColor = new Color(90, 120, 200);
            for (int i = 0; i < allStar.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/space-star"),
                        allStar[i].drawRect, StarColor);
            }
            sb.End();
            sb.Begin();
        }

        private void resetStar(int index, bool isInitial)
        {
            int starWidth = StaticUtilities.getRNG().Next(4, 9);
            Rectangle nRect = new Rectangle(
                    StaticUtilities.getRNG().Next(530),
                    -10,
                    starWidth,
                    starWidth
                );
            if (isInitial)
            {
                // Initial stars are spread over -3 to 629 so the screen starts full; later ones
                // spawn at -10, just above the top.
                nRect.Y = StaticUtilities.getRNG().Next(-3, 630);
            }
            allStar[index].drawRect = nRect;
            allStar[index].Ypos = nRect.Y;
        }
        private void resetNebula(int index, bool isInitial)
        {
            int nebulaImage = StaticUtilities.getRNG().Next(3);
            int width = 0, height = 0;
            switch (nebulaImage)
            {
                case 0:
                    {
                        allNebula[index].nebulaId = "background/space-nebula1";
                        width = 374;
                        height = 358;
                        break;
                    }
                case 1:
                    {
                        allNebula[index].nebulaId = "background/space-nebula2";
                        width = 223;
                        height = 176;
                        break;
                    }
                case 2:
                    {
                        allNebula[index].nebulaId = "background/space-nebula3";
                        width = 164;
                        height = 124;
                        break;
                    };
            }
            Rectangle oldRect = new Rectangle(
                    StaticUtilities.getRNG().Next(60, 480),
                    0,
                    width,
                    height
                );
            if (isInitial)
            {
                // The first nebula starts on screen at 200 to 449, and each later one 200 to 499
                // pixels above the one before, giving a staggered queue that enters over time.
                if (index == 0)
                {
                    oldRect.Y = StaticUtilities.getRNG().Next(200, 450);
                }
                else
                {
                    oldRect.Y = allNebula[index - 1].drawRect.Y - StaticUtilities.getRNG().Next(200, 500);
                }
            }
            else
            {
                // A respawned nebula is placed a full diagonal plus up to 39 pixels above the top,
                // more than the half-diagonal any rotation can reach, so it enters unseen; for
                // 374x358 that gives -517 to -556.
                oldRect.Y = (int)pythagoras(width, height) * -1;
                oldRect.Y -= StaticUtilities.getRNG().Next(40);
            }
            allNebula[index].Ypos = oldRect.Y;
            allNebula[index].drawRect = oldRect;
            // With the origin at the image centre, rotation spins the nebula in place; the angle
            // is a random whole degree from 0 to 359.
            allNebula[index].origin = new Vector2(width / 2, height / 2);
            allNebula[index].rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
        }
        private float pythagoras(float horizontal, float vertical)
        {
            return (float)Math.Sqrt(
                (horizontal * horizontal) +
                (vertical * vertical));
        }
    }
}
