using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// The ship's shot. It flies straight for a short life, and the first active Geometron it meets
    /// is hit: what HitByBullet returns is added to the ship's score.
    /// </summary>
    public class SpaceGuardBullet : Blob3D
    {
        private const float SPEED = 1.2f;
        private const float RADIUS = 0.25f;
        private const int LIFE = 40;

        private int heading;
        private int life = LIFE;

        public SpaceGuardBullet(GameEngine ge, int heading)
            : base(ge)
        {
            this.heading = heading;
            Velocity = SPEED;
            Rotation.Z = -MathHelper.PiOver2 + heading * Utils.RADIANS_PER_DEGREE;
        }

        public override void Update()
        {
            Position += Utils.Dir360[heading] * Velocity;
            life--;
            if (life <= 0 || Position.X < consts.PF_LEFT || Position.X > consts.PF_RIGHT
                || Position.Y < consts.PF_BOTTOM || Position.Y > consts.PF_TOP)
            {
                Active = false;
                OkToRemove = true;
                return;
            }

            // By index: a hit may add parts (swarmers, the warp gate) to the level.
            for (int i = 0; i < ge.CurrentLevel.LevelItems.Count; i++)
            {
                Geometron target = ge.CurrentLevel.LevelItems[i] as Geometron;
                if (target != null && target.Active && Utils.CollideSQRT(RADIUS, Position, target.Radius, target.Position))
                {
                    Active = false;
                    OkToRemove = true;
                    ge.SpaceGuard.Score += target.HitByBullet(this, heading);
                    return;
                }
            }
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel("spacetickWhite", Position, 0.3f, Rotation, new Vector3(1.0f, 1.0f, 0.5f));
        }
    }
}
