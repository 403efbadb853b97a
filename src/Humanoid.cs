using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// A humanoid walking to and fro along the bottom of the playfield until a lander takes it.
    /// </summary>
    public class Humanoid : Blob3D
    {
        private const float WALK_SPEED = 0.03f;
        private const float GROUND = consts.PF_BOTTOM + 0.5f;

        public bool LockedByLander = false;

        public Humanoid(GameEngine ge)
            : base(ge)
        {
            Velocity = Utils.RandomInt(0, 1) == 0 ? WALK_SPEED : -WALK_SPEED;
        }

        public override void Update()
        {
            Position.X += Velocity;
            Position.Y = GROUND;
            if (Position.X <= consts.PF_LEFT || Position.X >= consts.PF_RIGHT)
                Velocity = -Velocity;
            consts.FixPosAtPlayfield(ref Position);
        }

        /// <summary>
        /// The lander has taken this humanoid: it leaves the level.
        /// </summary>
        public void HitByLander()
        {
            Active = false;
            OkToRemove = true;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel("humanoid", Position, 0.8f, Rotation, new Vector3(0.4f, 0.6f, 1.0f));
        }
    }
}
