/*
 * Renders a scrolling 3D landscape of spires with BasicEffect. In lava mode it is red rock under a
 * flat lava plane; otherwise it is grey rock with snow on level ground under a flat snow plane,
 * with falling flakes drawn on top. Heights come from a 45 by 110 render target onto which random
 * spire sprites are drawn, and each such map fills one half of a 45 by 220 vertex grid. Update
 * slides the camera along the grid. When the camera passes a limit, Update moves rows 110..219
 * into rows 0..109 and flags the upper rows, which preDraw rebuilds from a fresh map so the
 * terrain continues. The grid's heights, indices and normals are filled only by preDraw.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SpaceTennis.LevelBackgrounds {
    /// <summary>
    /// Vertex with a position, a packed colour and a normal. The declaration's byte offsets 0, 12
    /// and 16 match three floats followed by a 4-byte colour, so the field order must stay as it
    /// is.
    /// </summary>
    public struct VertexPositionColorNormal {
        public Vector3 Position;
        public Color Color;
        public Vector3 Normal;

        public static readonly VertexDeclaration VertexDeclaration =
            new VertexDeclaration(
                    new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                    new VertexElement(12, VertexElementFormat.Color, VertexElementUsage.Color, 0),
                    new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0)
            );
    }

    public class LavaBackground : BackgroundRenderer {
        /// <summary>
        /// Height of the flat plane; terrain lower than this is hidden beneath it, for example a
        /// map red value of 12 gives 12/7 ≈ 1.71.
        /// </summary>
        private const float lavaLevel = 1.8f;
        /// <summary>
        /// Grid of 45 columns by 220 rows, built from maps 110 rows tall, so one map fills exactly
        /// half of the rows.
        /// </summary>
        private const int terrainWidth = 45, terrainMapHeight = 110, terrainHeight = 220;
        private BasicEffect effect;
        private VertexPositionColorNormal[] vertices;
        private int[] indices;
        private VertexPositionTexture[] lavaVertices;
        private int[] lavaIndices;
        /// <summary>
        /// Created in preDraw, which has the graphics device; while it is null, the grid has not
        /// been built.
        /// </summary>
        private RenderTarget2D displacementMap;
        /// <summary>
        /// Camera position along the grid. The row looked at is 110 plus this value, so 50 looks at
        /// row 160.
        /// </summary>
        private float cameraOffset = 50.0f;
        private bool isLava;
        private Color terrainColour;
        private SnowPainter snowPainter;
        /// <summary>
        /// Set by Update after a shift; preDraw rebuilds rows 110..219 and then clears it.
        /// </summary>
        private bool regenUpperHalf;

        public LavaBackground(bool isLava) {
            this.isLava = isLava;
            if (isLava) {
                terrainColour = new Color(177, 55, 41);
            }
            else {
                terrainColour = new Color(125, 140, 150);
                snowPainter = new SnowPainter();
            }
            vertices = new VertexPositionColorNormal[9900];   // 45*220
            indices = new int[57816];   // 44*219*6
            generateLavaSurface();
            // The effect is created on the first Draw, once a graphics device is at hand.
            effect = null;
        }

        public override void preDraw(SpriteBatch sb) {
            // First call: builds the map and the index list, then both halves from that same map,
            // computing each half's normals after its heights.
            if (displacementMap == null) {
                displacementMap = new RenderTarget2D(sb.GraphicsDevice, terrainWidth, terrainMapHeight);
                generateDisplacementMap(sb);
                defineIndices();
                for (int i = 0; i < 2; i++) {
                    generateVertexMap(i);
                    defineNormalsAndColours(i);
                }
            }
            else if (regenUpperHalf) {
                generateDisplacementMap(sb);
                generateVertexMap(1);
                defineNormalsAndColours(1);
                regenUpperHalf = false;
            }
        }

        /// <summary>
        /// Draws onto the map between its own Begin and End, so the batch must not already be
        /// begun, then restores the back buffer. The map starts black, which is height 0, and the
        /// red channel drawn here becomes height in generateVertexMap.
        /// </summary>
        private void generateDisplacementMap(SpriteBatch sb) {
            sb.GraphicsDevice.SetRenderTarget(displacementMap);
            sb.GraphicsDevice.Clear(Color.Black);
            sb.Begin();
            for (int i = 0; i < 12; i++) {
                addRandomSpire(sb);
            }
            sb.End();
            sb.GraphicsDevice.SetRenderTarget(null);
        }

        private void addRandomSpire(SpriteBatch sb) {
            Texture2D tex = null;
            switch (SpaceTennis.Misc.StaticUtilities.getRNG().Next(3)) {
                case 0: tex = WorldSpriteHashtable.GetSprite("background/volcanospire1"); break;
                case 1: tex = WorldSpriteHashtable.GetSprite("background/volcanospire2"); break;
                case 2: tex = WorldSpriteHashtable.GetSprite("background/volcanospire3"); break;
            }
            // Keeps the centre at least half the texture's diagonal from each edge, so the sprite
            // stays inside the map at any angle. For a 20 by 20 texture, sqrt(800)/2 ≈ 14.1 gives
            // a buffer of 13, so X is drawn between 13 and 32 and Y between 13 and 97.
            int buffer = ((int)(Math.Sqrt(tex.Width * tex.Width + tex.Height * tex.Height) / 2)) - 1;   // pythagorean theorem for safety
            int x = SpaceTennis.Misc.StaticUtilities.getRNG().Next(buffer, terrainWidth - buffer);
            int y = SpaceTennis.Misc.StaticUtilities.getRNG().Next(buffer, terrainMapHeight - buffer);
            // The angle is a whole degree in 0..359.
            sb.Draw(tex, new Vector2((float)x, (float)y), null, Color.White, MathHelper.ToRadians(SpaceTennis.Misc.StaticUtilities.getRNG().Next(360)), new Vector2(tex.Width / 2, tex.Height / 2), 1.0f, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// The camera moves 0.13 per update. Past 76 it jumps back 110 to -34 while the rows shift
        /// by 110, so the view stays continuous: at 76 it looks at row 186, that data becomes row
        /// 76, and -34 looks at row 76. This repeats about every 846 updates.
        /// </summary>
        public override void Update(GameTime gameTime) {
            cameraOffset += 0.13f;
            if (cameraOffset > 76.0f) {
                shiftVertices(terrainMapHeight);
                regenUpperHalf = true;
                cameraOffset = -34.0f;
            }
            if (!isLava) {
                snowPainter.Update();
            }
        }

        public override void Draw(SpriteBatch sb) {
            // Ends the caller's batch so the 3D passes can set raster, depth and clear state, and
            // begins it again at the end in default mode. Draw must therefore be called between
            // Begin and End.
            sb.End();
            RasterizerState rasterizerState = new RasterizerState();
            rasterizerState.CullMode = CullMode.None;
            rasterizerState.FillMode = FillMode.Solid;
            sb.GraphicsDevice.RasterizerState = rasterizerState;
            sb.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Clears both colour and depth, wiping anything drawn earlier in the frame.
            sb.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Black, 1.0f, 0);
            if (effect == null) {
                effect = new BasicEffect(sb.GraphicsDevice);
                
                // The world transform puts grid row r at world X = 110 - r and spreads the columns
                // across Z = 0, with column 0 at 22.5 and column 44 at -21.5. The camera looks
                // along X.
                effect.World = Matrix.CreateTranslation(((float)-terrainWidth) / 2.0f, 0, terrainHeight/2) * Matrix.CreateRotationY((float)(Math.PI/2.0f));
                effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), 530.0f / 600.0f, 1.0f, 300.0f);
            }
            // EnableDefaultLighting runs every frame because the plane pass turns lighting off. In
            // lava mode the first default light is switched off again after it.
            effect.EnableDefaultLighting();
            effect.PreferPerPixelLighting = true;
            effect.SpecularColor = new Vector3(0.2f, 0.2f, 0.2f);
            // The eye sits 60 units up and 15 units behind the point it looks at; both move with
            // cameraOffset.
            effect.View = Matrix.CreateLookAt(new Vector3(-cameraOffset + 15.0f, 60, 0), new Vector3(-cameraOffset, 0, 0), new Vector3(0, 1, 0));
            if (isLava) {
                effect.DirectionalLight0.Enabled = false;
            }
            effect.VertexColorEnabled = true;
            // Terrain pass: lit, vertex-coloured triangles covering the whole grid.
            foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                pass.Apply();
                sb.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, indices.Length / 3, VertexPositionColorNormal.VertexDeclaration);
            }
            // Plane pass: an unlit textured quad. Clearing the texture afterwards leaves the next
            // terrain pass untextured.
            effect.LightingEnabled = false;
            effect.VertexColorEnabled = false;
            effect.TextureEnabled = true;
            if (isLava) {
                effect.Texture = WorldSpriteHashtable.GetSprite("background/volcanolavatexture");
            }
            else {
                effect.Texture = WorldSpriteHashtable.GetSprite("background/volcanosnowtexture");
            }
            foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                pass.Apply();
                sb.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, lavaVertices, 0, lavaVertices.Length, lavaIndices, 0, lavaIndices.Length / 3, VertexPositionTexture.VertexDeclaration);
            }
            effect.Texture = null; effect.TextureEnabled = false;
            sb.Begin();
            if (!isLava) {
                snowPainter.Draw(sb);
            }
        }

        /// <summary>
        /// Writes two triangles per grid cell. Cell k = row * 44 + col fills indices 6k to 6k + 5,
        /// so cell (0, 0) gives (45, 1, 0) and (45, 46, 1).
        /// </summary>
        private void defineIndices() {
            int i = 0;
            for (int row = 0; row < terrainHeight - 1; row++) {
                for (int col = 0; col < terrainWidth - 1; col++) {
                    int topLeftIndex = col + row * terrainWidth;
                    int topRightIndex = col + 1 + row * terrainWidth;
                    int botLeftIndex = col + (row + 1) * terrainWidth;
                    int botRightIndex = col + 1 + (row + 1) * terrainWidth;
                    indices[i++] = botLeftIndex;
                    indices[i++] = topRightIndex;
                    indices[i++] = topLeftIndex;
                    indices[i++] = botLeftIndex;
                    indices[i++] = botRightIndex;
                    indices[i++] = topRightIndex;
                }
            }
        }

        /// <summary>
        /// Zeros the 4950 normals of one half, then adds each triangle's cross product to its three
        /// corners over that half of the triangle list. Because the sums are not scaled, larger
        /// faces count for more.
        /// </summary>
        private void defineNormalsAndColours(int whichHalf) {
            for (int i = (vertices.Length / 2) * whichHalf; i < (vertices.Length / 2) * (whichHalf + 1); i++) {
                vertices[i].Normal = Vector3.Zero;
            }
            for (int i = (indices.Length / 6) * whichHalf; i < (indices.Length / 6) * (whichHalf + 1); i++) {
                int index1 = indices[i * 3];
                int index2 = indices[(i * 3) + 1];
                int index3 = indices[(i * 3) + 2];
                Vector3 v1 = vertices[index1].Position - vertices[index3].Position;
                Vector3 v2 = vertices[index1].Position - vertices[index2].Position;
                Vector3 faceNormal = Vector3.Cross(v1, v2);
                vertices[index1].Normal += faceNormal;
                vertices[index2].Normal += faceNormal;
                vertices[index3].Normal += faceNormal;
            }
            // Snow mode only: a normal within about 26 degrees of straight up (dot product over
            // 0.9) turns its vertex snow-white. Steeper vertices keep the base colour set by
            // generateVertexMap.
            if (!isLava) {
                for (int i = (vertices.Length / 2) * whichHalf; i < (vertices.Length / 2) * (whichHalf + 1); i++) {
                    vertices[i].Normal.Normalize();
                    if (Vector3.Dot(vertices[i].Normal, Vector3.Up) > 0.9f) {
                        vertices[i].Color = new Color(245, 245, 255);
                    }
                }
            }
        }

        /// <summary>
        /// Copies height, colour and normal from row + rowsToShift into each row. Rows with no
        /// source row become flat at height 0, with the base colour and a zero normal. X and Z are
        /// untouched, so only the content moves; with 110, rows 110..219 stay flat until preDraw
        /// rebuilds them.
        /// </summary>
        private void shiftVertices(int rowsToShift) {
            for (int row = 0; row < terrainHeight; row++) {
                for (int col = 0; col < terrainWidth; col++) {
                    float newHeight;
                    Color newCol;
                    Vector3 newNormal;
                    if (rowsToShift + row >= terrainHeight) {
                        newHeight = 0.0f;
                        newCol = terrainColour;
                        newNormal = Vector3.Zero;
                    }
                    else {
                        newHeight = vertices[col + (rowsToShift + row) * terrainWidth].Position.Y;
                        newCol = vertices[col + (rowsToShift + row) * terrainWidth].Color;
                        newNormal = vertices[col + (rowsToShift + row) * terrainWidth].Normal;
                    }
                    vertices[col + row * terrainWidth].Position.Y = newHeight;
                    vertices[col + row * terrainWidth].Color = newCol;
                    vertices[col + row * terrainWidth].Normal = newNormal;
                }
            }
        }

        /// <summary>
        /// Reads the whole map back and fills rows 110h to 110h + 109, using red / 7 as the height,
        /// which gives 0 to about 36.4. Map rows are read in reverse: grid row 110h reads map row
        /// 109, and grid row 110h + 109 reads map row 0. Colours are reset to the base, so
        /// defineNormalsAndColours must run afterwards to restore the snow.
        /// </summary>
        private void generateVertexMap(int whichHalf) {
            Color[] displacementData = new Color[terrainWidth * terrainMapHeight];
            displacementMap.GetData<Color>(displacementData);
            for (int cols = 0; cols < terrainWidth; cols++) {
                for (int rows = terrainMapHeight * whichHalf; rows < terrainMapHeight * (whichHalf + 1); rows++) {
                    float height = (((float)displacementData[cols + (terrainMapHeight * (whichHalf + 1) - rows - 1) * terrainWidth].R) / 7.0f);
                    vertices[cols + rows * terrainWidth].Position = new Vector3(((float)cols), height, ((float)-rows));
                    vertices[cols + rows * terrainWidth].Color = terrainColour;
                }
            }
        }

        /// <summary>
        /// A single quad at lavaLevel that reaches past the grid on every side, from X -20 to 90
        /// and Z 20 to -220. It is built from triangles (0, 1, 3) and (0, 3, 2).
        /// </summary>
        private void generateLavaSurface() {
            lavaVertices = new VertexPositionTexture[4];
            lavaIndices = new int[6];
            lavaVertices[0].Position = new Vector3(-20.0f, lavaLevel, 20.0f);
            lavaVertices[0].TextureCoordinate = new Vector2(0, -0.09f);
            lavaVertices[1].Position = new Vector3(terrainWidth * 2.0f, lavaLevel, 20.0f);
            lavaVertices[1].TextureCoordinate = new Vector2(1, -0.09f);
            lavaVertices[2].Position = new Vector3(-20.0f, lavaLevel, -terrainHeight);
            lavaVertices[2].TextureCoordinate = new Vector2(0, 1);
            lavaVertices[3].Position = new Vector3(terrainWidth * 2.0f, lavaLevel, -terrainHeight);
            lavaVertices[3].TextureCoordinate = new Vector2(1, 1);
            lavaIndices[0] = 0;
            lavaIndices[1] = 1;
            lavaIndices[2] = 3;
            lavaIndices[3] = 0;
            lavaIndices[4] = 3;
            lavaIndices[5] = 2;
        }

        /// <summary>
        /// Draws snowfall as 28 rows of square flakes. Each row repeats one Snowflake across the
        /// screen, and its flakes fall and sway together.
        /// </summary>
        private class SnowPainter {

            private struct Snowflake {
                public Vector2 position;
                public float Yspeed;
                public float sinA, sinB, sinC;
                public byte snowflakeXDiff;
                public byte snowflakeYDiff;
                public byte snowflakeSize;
            }

            private Snowflake[] flakes;
            private int frame;

            public SnowPainter() {
                flakes = new Snowflake[28];
                for (int i = 0; i < flakes.Length; i++) {
                    regenRow(i, true);
                }
            }

            /// <summary>
            /// On the first fill, each row starts at a random Y below 600 so the screen is full at
            /// once; rows that fall off restart at Y 0. Speeds are halved integers and the sway
            /// terms are thirds or halves, giving values such as 2.5 or -3.67.
            /// </summary>
            private void regenRow(int rowIndex, bool initial) {
                if (initial) {
                    flakes[rowIndex].position = new Vector2(0, SpaceTennis.Misc.StaticUtilities.getRNG().Next(600));
                }
                else {
                    flakes[rowIndex].position = Vector2.Zero;
                }
                flakes[rowIndex].Yspeed = SpaceTennis.Misc.StaticUtilities.getRNG().Next(5, 16) / 2.0f;
                flakes[rowIndex].sinA = SpaceTennis.Misc.StaticUtilities.getRNG().Next(-11, 11) / 3.0f;
                flakes[rowIndex].sinB = SpaceTennis.Misc.StaticUtilities.getRNG().Next(14, 28) / 2.0f;
                flakes[rowIndex].sinC = SpaceTennis.Misc.StaticUtilities.getRNG().Next(-11, 11) / 3.0f;
                flakes[rowIndex].snowflakeXDiff = (byte)(SpaceTennis.Misc.StaticUtilities.getRNG().Next(40, 150));
                flakes[rowIndex].snowflakeYDiff = (byte)(SpaceTennis.Misc.StaticUtilities.getRNG().Next(5, 20));
                flakes[rowIndex].snowflakeSize = (byte)(SpaceTennis.Misc.StaticUtilities.getRNG().Next(3, 6));
            }

            /// <summary>
            /// Rows past Y 650 are regenerated. Otherwise X sways by sin(frame / sinB) * sinA +
            /// sinC and is wrapped into -XDiff..XDiff by a shift of two spacings. An even shift
            /// keeps each flake's alternating up/down offset, because Draw flips that offset once
            /// per spacing.
            /// </summary>
            public void Update() {
                frame++;
                for (int i = 0; i < flakes.Length; i++) {
                    flakes[i].position.Y += flakes[i].Yspeed;
                    if (flakes[i].position.Y > 650) regenRow(i, false);
                    else {
                        flakes[i].position.X += (float)(Math.Sin(frame / flakes[i].sinB) * flakes[i].sinA + flakes[i].sinC);
                        int flakeSpanX = flakes[i].snowflakeXDiff;
                        if (flakes[i].position.X > flakeSpanX) flakes[i].position.X -= flakeSpanX * 2;
                        else if (flakes[i].position.X < -flakeSpanX) flakes[i].position.X += flakeSpanX * 2;
                    }
                }
            }

            /// <summary>
            /// Draws squares from the row's X to 590, one every XDiff pixels, alternating YDiff
            /// above and below its Y, starting above.
            /// </summary>
            public void Draw(SpriteBatch sb) {
                for (int i = 0; i < flakes.Length; i++) {
                    int span = flakes[i].snowflakeYDiff;
                    for (int j = (int)(flakes[i].position.X); j < 590; j += flakes[i].snowflakeXDiff) {
                        span *= -1;
                        sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"), new Rectangle(j, (int)(flakes[i].position.Y) + span, flakes[i].snowflakeSize, flakes[i].snowflakeSize), new Color(230, 230, 240));
                    }
                }
            }
        }
    }
}
