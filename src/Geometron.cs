using System;
using Microsoft.Xna.Framework;

namespace velbevel
{
    /// <summary>
    /// The enemies' base: steering toward a waypoint through the 360 headings of Utils.Dir360,
    /// the birth growth of the model, and the collision with the player's ship.
    /// </summary>
    public class Geometron : Blob3D
    {
        /// <summary>
        /// Degrees the heading turns toward the destination on each call of
        /// CalcNewPositionAndHeading.
        /// </summary>
        private const int TURN_RATE = 5;
        private const float BIRTH_SCALE_STEP = 0.01f;

        public float Radius = 1.0f;
        public int ScoreValue = 0;
        public float ModelScale = 1.0f;
        /// <summary>
        /// 0 at birth, grown to 1 by BirthScaleModel over the 100 birth ticks.
        /// </summary>
        protected float modelScaleTick = 0.0f;
        /// <summary>
        /// Whole degrees, 0 to 359.
        /// </summary>
        protected int heading = 0;
        protected bool headingSet = false;
        protected Vector3 oldPosition = Vector3.Zero;
        protected int suicideTick = 0;
        protected bool beingSucked = false;

        public Color RadarColour = Color.White;
        public bool IsRadarVisible = false;

        public Geometron(GameEngine ge)
            : base(ge)
        {
        }

        /// <summary>
        /// The player's ship, read from the engine so parts built before it still find it.
        /// </summary>
        protected SpaceGuard spaceGuard
        {
            get { return ge.SpaceGuard; }
        }

        protected void BirthScaleModel()
        {
            if (modelScaleTick < 1.0f)
            {
                modelScaleTick += BIRTH_SCALE_STEP;
                if (modelScaleTick > 1.0f)
                    modelScaleTick = 1.0f;
            }
        }

        /// <summary>
        /// Turns the heading up to TURN_RATE degrees toward dest, the shorter way round 0/360, then
        /// moves velocity along the new heading.
        /// </summary>
        protected void CalcNewPositionAndHeading(Vector3 pos, Vector3 dest, int heading, float velocity, ref Vector3 newPos, ref int newHeading)
        {
            int wanted = (int)Math.Round(Math.Atan2(dest.Y - pos.Y, dest.X - pos.X) / Utils.RADIANS_PER_DEGREE);
            wanted = (wanted + 360) % 360;

            int diff = wanted - heading;
            if (diff > 180)
                diff -= 360;
            else if (diff < -180)
                diff += 360;

            int h = heading;
            if (Math.Abs(diff) <= TURN_RATE)
                h = wanted;
            else
                h += Math.Sign(diff) * TURN_RATE;

            newHeading = (h + 360) % 360;
            newPos = pos + Utils.Dir360[newHeading] * velocity;
        }

        /// <summary>
        /// Steers toward the first waypoint at Velocity, times reverseScale while the waypoint lies
        /// behind the ship.
        /// </summary>
        protected void HeadToWaypointWithReverse(float reverseScale)
        {
            if (WayPoints.Count == 0)
                return;

            float velocity = Velocity;
            if (Vector3.Dot(WayPoints[0] - Position, Utils.Dir360[heading]) < 0)
                velocity *= reverseScale;

            Vector3 newPos = Position;
            int newHeading = heading;
            CalcNewPositionAndHeading(Position, WayPoints[0], heading, velocity, ref newPos, ref newHeading);
            Position = newPos;
            heading = newHeading;
            Rotation.Z = -MathHelper.PiOver2 + heading * Utils.RADIANS_PER_DEGREE;
        }

        protected int RandomHeading(int heading, int min, int max)
        {
            return Utils.RandomHeading360(heading, min, max);
        }

        /// <summary>
        /// True, with shield 1, when this enemy is active, born, and inside the rectangle of the
        /// given size centred on aPos, grown by Radius.
        /// </summary>
        public override bool CollideRectF(Vector3 aPos, float aWidth, float aHeight, ref int shield)
        {
            if (Active && modelScaleTick >= 1.0f
                && Math.Abs(Position.X - aPos.X) < aWidth / 2 + Radius
                && Math.Abs(Position.Y - aPos.Y) < aHeight / 2 + Radius)
            {
                shield = 1;
                return true;
            }
            return false;
        }
    }
}
