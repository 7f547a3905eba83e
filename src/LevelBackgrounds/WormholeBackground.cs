using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    class WormholeBackground : BackgroundRenderer
    {
        private const int tesselationsOnCylinder = 12;
        private const float cylinderHalfHeight = 1.7f;
        private const float cylinderRadius = 1.0f;
        private const int timeBetweenColours = 580;

        /// <summary>
        /// The shared geometry and effects are static and built once, lazily on the first Draw,
        /// because they need a GraphicsDevice.
        /// </summary>
        private static bool cylinderBuffersSetup = false;
        private static bool glowLineSetup = false;

        private static BasicEffect cylinderShader;
        private static VertexPositionNormalTexture[] vertices;
        private static int[] indexes;

        private static VertexPositionNormalTexture[] glowLineVertices;
        private static BasicEffect glowLineShader;

        private bool playSound;
        private int gridOffset;
        private int glowLineOffset;

        private static Color[] allBgColours = new Color[]
        {
            new Color(155,148,132),
            new Color(130,145,128),
            new Color(125,137,145),
            new Color(138,125,138),
            new Color(150,130,130)
        };

        private int currentColourIndex;
        private int oldColourIndex;
        private int colourTransitionPosition;
        private bool isTransitioning;
        private int framesUntilNextTransition = timeBetweenColours;

        private void setupCylinder(GraphicsDevice device)
        {
            // Each tessellation adds one top and one bottom vertex, giving 24 vertices and 12
            // quads of 6 indexes each.
            vertices = new VertexPositionNormalTexture[tesselationsOnCylinder * 2];
            indexes = new int[tesselationsOnCylinder * 6];

            //Do two vertices at a time (function is easier to understand looking at that visual)
            for (int i = 0; i < tesselationsOnCylinder; i += 1)
            {
                /*
                 * If we have twelve tesseleations, then the angle between them is pi / 12.
                 * So for the ith vertex the angle it defines with the x-axis is phi = (-i) * pi / 12
                 * 
                 * The vector from the centre of the cylinder to its edge would then be
                 * (cos(phi), 0, sin(phi)).
                 * 
                 * Thus multiplying this by the radius of 1 and adding the top half of the height (1.7) we
                 * get the position for the vertex at the top half of the cylinder, and
                 * faces outward with normal vector (cos(phi),0,sin(phi)).
                 * 
                 * For the lower half we do the same except add(-1.7).
                 */
                prepareTwoVertices(ref vertices, i, cylinderRadius, cylinderHalfHeight);

                //Annoyingly arbitrary thre lines that must be done to properly wrap the loop
                indexes[i * 6] = i * 2;
                indexes[i * 6 + 1] = i * 2 + 1;
                // The modulo wraps the last quad back to vertices 0 and 1 so the strip joins up,
                // for example i = 11 gives 24 % 24 = 0.
                indexes[i * 6 + 2] = (i * 2 + 2) % vertices.Length;

                indexes[i * 6 + 3] = i * 2 + 1;
                indexes[i * 6 + 4] = (i * 2 + 3) % vertices.Length;
                indexes[i * 6 + 5] = (i * 2 + 2) % vertices.Length;
            }

            //Make the shader
            cylinderShader = new BasicEffect(device);
            cylinderShader.World = Matrix.Identity;
            // The aspect ratio 0.53 / 0.6 matches the 530 by 600 playfield scaled down by 1000.
            cylinderShader.Projection = Matrix.CreatePerspectiveFieldOfView(1f, 0.53f / 0.6f, 0.01f, 10f);
            cylinderShader.DiffuseColor = new Vector3(0.38f, 0.38f, 0.38f);
            cylinderShader.Alpha = 1.0f;
            cylinderShader.Texture = WorldSpriteHashtable.GetSprite("background/wormhole-grid");
            cylinderShader.TextureEnabled = true;

            cylinderBuffersSetup = true;
        }

        private void prepareTwoVertices(ref VertexPositionNormalTexture[] vertexArray, int i, float radius, float halfHeight)
        {
            // The angle steps by pi / 12, so 12 segments cover only half the circle, from 0 to
            // -165 degrees, which gives a half tunnel open toward the camera.
            float angle = (-i) * (float)Math.PI / tesselationsOnCylinder;
            Vector3 normal = new Vector3((float)Math.Cos(angle), 0, (float)Math.Sin(angle));
            
            //Both vertices have a u-value depending on which segment of the cylinder they are in
            float u = 1.0f * (tesselationsOnCylinder - i) / tesselationsOnCylinder;

            Vector3 pos = normal * radius + Vector3.Up * halfHeight;
            Vector2 texcoord = new Vector2(u, 0);
            vertexArray[i * 2] = new VertexPositionNormalTexture(pos, normal, texcoord);

            pos = normal * radius + Vector3.Down * halfHeight;
            texcoord = new Vector2(u, 1);

            vertexArray[(i * 2) + 1] = new VertexPositionNormalTexture(pos, normal, texcoord);
        }

        private void setupGlowLine(GraphicsDevice device)
        {
            //(1) and (2) in research project
            glowLineVertices = new VertexPositionNormalTexture[tesselationsOnCylinder * 2];
            for (int i = 0; i < tesselationsOnCylinder; i++)
            {
                /*
                 * NOTE: Glow line is half a world unit height
                 * Also this used a radius of 1.01 previously, but it seemed to be an unneccesary factor (since it's gonna have additive
                 * blending anyways
                 */
                prepareTwoVertices(ref glowLineVertices, i, 1f, 0.45f);
            }

            //(3)
            glowLineShader = new BasicEffect(device);
            // This reads cylinderShader, so setupCylinder must run before setupGlowLine, as Draw
            // does.
            glowLineShader.World = cylinderShader.World;
            glowLineShader.Projection = cylinderShader.Projection;
            glowLineShader.DiffuseColor = new Vector3(0.25f, 0.25f, 0.3f);
            glowLineShader.Alpha = 1.0f;
            glowLineShader.Texture = WorldSpriteHashtable.GetSprite("background/wormhole-regularlighting");
            glowLineShader.TextureEnabled = true;

            //(8)
            glowLineShader.EnableDefaultLighting();

            glowLineSetup = true;
        }

        public WormholeBackground(bool playSound)
        {
            currentColourIndex = StaticUtilities.getRNG().Next(allBgColours.Length);
            this.playSound = playSound;
        }

        public override void Update(GameTime gameTime)
        {
            // The grid camera cycles through 25 steps of 0.005, that is 0.125 world units, before
            // jumping back, which only looks seamless if the grid texture repeats at that height.
            gridOffset = (gridOffset + 1) % 25;
            // The glow line covers 400 / 5 = 80 frames, a 2.0 unit camera travel, per loop.
            glowLineOffset = (glowLineOffset + 5) % 400;

            if (isTransitioning)
            {
                // The boundary starts at -200 and moves 17 pixels a frame past 800, about 59
                // frames, so the transitioner sprite enters and leaves the screen fully.
                colourTransitionPosition += 17;

                if (colourTransitionPosition > 800)
                {
                    isTransitioning = false;
                }
            }
            else
            {
                framesUntilNextTransition--;
                if (framesUntilNextTransition <= 0)
                {
                    startTransition();
                }
            }
        }

        private void startTransition()
        {
            isTransitioning = true;
            colourTransitionPosition = -200;

            framesUntilNextTransition = timeBetweenColours;

            int newColour;
            // This re-rolls until the colour differs; it relies on there being more than one
            // colour, or it would loop forever.
            do
            {
                newColour = StaticUtilities.getRNG().Next(allBgColours.Length);
            } while (newColour == currentColourIndex);

            oldColourIndex = currentColourIndex;
            currentColourIndex = newColour;

            if (playSound)
            {
                MusicHandler.playSoundEffect("wormholechange");
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            //Background color
            if (isTransitioning)
            {
                // Above the moving boundary the new colour shows, and below it the old one.
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 0, 530, colourTransitionPosition), allBgColours[currentColourIndex]);

                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, colourTransitionPosition, 530, 900), allBgColours[oldColourIndex]);
            }
            else
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 0, 530, 610), allBgColours[currentColourIndex]);
            }

            sb.Draw(WorldSpriteHashtable.GetSprite("background/wormhole-tunnelshading"), new Rectangle(211, 0, 319, 610), Color.White);

            // The sprite batch is ended so raw 3D primitives can be drawn, and Begin is called
            // again at the end so the caller's batch stays open.
            sb.End();

            GraphicsDevice device = sb.GraphicsDevice;

            //Setup the cylinder, if necessary
            if (!cylinderBuffersSetup)
            {
                setupCylinder(device);
            }

            if (!glowLineSetup)
            {
                setupGlowLine(device);
            }

            //Set this when state reset
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            device.BlendState = BlendState.Additive;

            int primitiveCount = (indexes.Length / 3);

            float cameraY = (gridOffset * 0.005f) - 0.2f;

            cylinderShader.View = Matrix.CreateLookAt(new Vector3(0, cameraY, 1.75f), new Vector3(0, cameraY, 0), Vector3.Up);
            foreach (EffectPass pass in cylinderShader.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indexes, 0, primitiveCount);
            }

            /*
             * Draw the glow line
             */
            for (int k = 0; k < 2; k++)
            {
                // Two copies are spaced 1.98 units apart so one glow line is on screen while the
                // other wraps around.
                cameraY = (glowLineOffset * 0.005f + 1.98f * k) - 1.9f;

                glowLineShader.View = Matrix.CreateLookAt(new Vector3(0, cameraY, 1.75f), new Vector3(0, cameraY, 0), Vector3.Up);
                foreach (EffectPass pass in glowLineShader.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, glowLineVertices, 0, glowLineVertices.Length, indexes, 0, primitiveCount);
                }
            }

            if (isTransitioning)
            {
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

                // The origin's y of 122 roughly centres the 240-high sprite on the colour
                // boundary.
                sb.Draw(WorldSpriteHashtable.GetSprite("background/wormhole-transitioner"), new Rectangle(-15, colourTransitionPosition, 560, 240), null,
                    new Color(180, 180, 180), 0f, new Vector2(0, 122), SpriteEffects.None, 0.0f);

                sb.End();
            }

            sb.Begin();
        }
    }
}
