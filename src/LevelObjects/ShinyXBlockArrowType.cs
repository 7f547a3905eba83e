/*
 * Lists arrow directions for shiny X blocks, with NONE as the default zero value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public enum ShinyXBlockArrowType
    {
        NONE,
        LEFT,
        UP,
        RIGHT,
        DOWN
    };
}
