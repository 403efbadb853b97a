/*
 * Each Update grows the model in, steers the pod toward its waypoint and keeps it on the
 * playfield. A bullet hit ends it at once: HitByBullet throws a magenta particle burst, adds
 * SWARMERS swarmers around its position, marks it inactive and removable, raises Destroyed and
 * returns ScoreValue, which the bullet adds to the ship's score.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// A slow enemy that drifts to its waypoint. Shot, it bursts into swarmers that chase the
    /// ship, and it is gone for good.
    /// </summary>
    public class Pod : Geometron
    {
        private const int SWARMERS = 4;

        public Pod(GameEngine ge)
            : base(ge)
        {
            Radius = 1.0f;
            ScoreValue = 1000;
            ModelScale = 0.03f;
            heading = Utils.RandomInt(0, 359);
            Velocity = 0.05f;
            RadarColour = Color.Magenta;
            IsRadarVisible = true;
        }

        public override void Update()
        {
            BirthScaleModel();
            HeadToWaypointWithReverse(1.0f);
            consts.FixPosAtPlayfield(ref Position);
        }

        public override int HitByBullet(Blob3D bullet, int angle)
        {
            ge.Particles.NewParticleCircleRandomVelLine(32, Position, Vector3.Zero,
                0.25f, 0.75f, 1.0f, 60, Color.Magenta, 1.0f);

            for (int i = 0; i < SWARMERS; i++)
            {
                Swarmer swarmer = new Swarmer(ge);
                // The multiply comes before the integer divide, so the spawns spread evenly: with
                // 4 swarmers the indices are 0, 90, 180 and 270, and each starts one unit away on
                // its own side.
                swarmer.Position = Position + Utils.Dir360[i * 360 / SWARMERS];
                // The waypoint is a copy of the ship's position at the moment of the hit, so the
                // swarmers head for where the ship was then.
                swarmer.AddWaypoint(spaceGuard.Position);
                swarmer.Active = true;
                ge.CurrentLevel.LevelItems.Add(swarmer);
            }

            Active = false;
            OkToRemove = true;
            if (Destroyed != null)
                Destroyed(this);
            return ScoreValue;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;
            ge.ModelCache.DrawModel("pod", Position, ModelScale * modelScaleTick, Rotation, new Vector3(1.0f, 0.4f, 1.0f));
        }
    }
}
