using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// An enemy shot or bomb. Tick is its life in ticks (DEFAULT_LIFE when 0); it flies at Velocity
    /// toward its first waypoint and on, and with Velocity 0 it stays where it was dropped.
    /// </summary>
    public class GeometronBullet : Blob3D
    {
        private const int DEFAULT_LIFE = 200;
        private const float RADIUS = 0.5f;

        public string ModelName = "geomotronBullet";
        public float Scale = 0.02f;

        private Vector3 direction = Vector3.Zero;
        private bool started = false;

        public GeometronBullet(GameEngine ge)
            : base(ge)
        {
        }

        public override void Update()
        {
            if (!started)
            {
                started = true;
                if (Tick <= 0)
                    Tick = DEFAULT_LIFE;
                if (WayPoints.Count > 0 && WayPoints[0] != Position)
                    direction = Vector3.Normalize(WayPoints[0] - Position);
            }

            Position += direction * Velocity;
            Tick--;
            if (Tick <= 0 || Position.X < consts.PF_LEFT || Position.X > consts.PF_RIGHT
                || Position.Y < consts.PF_BOTTOM || Position.Y > consts.PF_TOP)
            {
                Active = false;
                OkToRemove = true;
            }
        }

        /// <summary>
        /// A hit on the ship costs it 1 shield, and the shot is removed.
        /// </summary>
        public override bool CollideRectF(Vector3 aPos, float aWidth, float aHeight, ref int shield)
        {
            if (Active && System.Math.Abs(Position.X - aPos.X) < aWidth / 2 + RADIUS
                && System.Math.Abs(Position.Y - aPos.Y) < aHeight / 2 + RADIUS)
            {
                shield = 1;
                Active = false;
                OkToRemove = true;
                return true;
            }
            return false;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel(ModelName, Position, Scale, Rotation, new Vector3(1.0f, 0.3f, 0.3f));
        }
    }
}
