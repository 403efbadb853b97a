/*
 * Plain data holder for one warp-gate particle: position, previous position, heading vector, tick
 * and colour. The constructor zeroes everything except Colour, which keeps its default.
 */
using Microsoft.Xna.Framework;

namespace velbevel
{
    public class WarpGateParticle
    {
        public Vector3 Position;
        public Vector3 OldPosition;
        public Vector3 Heading;
        public float Tick;
        public Color Colour;

        public WarpGateParticle()
        {
            Position = Vector3.Zero;
            OldPosition = Vector3.Zero;
            Heading = Vector3.Zero;
            Tick = 0;
        }
    }
}
