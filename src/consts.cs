/*
 * Holds the playfield bounds and clamps a position in place to X -33..33 and Y -22..22, leaving Z
 * unchanged.
 */
using Microsoft.Xna.Framework;

namespace velbevel
{
    public static class consts
    {
        public const int PF_LEFT = -33;
        public const int PF_RIGHT = 33;
        public const int PF_TOP = 22;
        public const int PF_BOTTOM = -22;

        public static void FixPosAtPlayfield(ref Vector3 pos)
        {
            if (pos.X < PF_LEFT)
                pos.X = PF_LEFT;
            else if (pos.X > PF_RIGHT)
                pos.X = PF_RIGHT;

            if (pos.Y < PF_BOTTOM)
                pos.Y = PF_BOTTOM;
            else if (pos.Y > PF_TOP)
                pos.Y = PF_TOP;
        }
    }
}
