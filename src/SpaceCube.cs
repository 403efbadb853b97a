/*
 * Slowly tumbling scenery: each Update adds small fixed angles to the X and Y rotation, and Draw
 * renders the framed cube at the fixed scale SCALE.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// Scenery: a framed cube turning slowly.
    /// </summary>
    public class SpaceCube : Blob3D
    {
        private const float SCALE = 3.0f;

        public SpaceCube(GameEngine ge)
            : base(ge)
        {
        }

        public override void Update()
        {
            // These are steps per Update and are never wrapped, so the spin rate follows the
            // update rate.
            Rotation.X += 0.002f;
            Rotation.Y += 0.003f;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel("framedCube", Position, SCALE, Rotation, Vector3.One);
        }
    }
}
