/*
 * Defines two enums for the space renderer: a ship's state, and which player or input steers it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public enum SpaceRendererShipState
    {
        NORMAL,
        BLOWN_UP,
        RESPAWNING,
        FINISHED_LEVEL
    };

    public enum SpaceRendererControls
    {
        P1_BOTH_TRIGGERS,
        P1_LEFT_STICK,
        P1_RIGHT_STICK,
        P2,
        CPU
    };
}
