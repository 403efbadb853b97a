/*
 * Implements an enemy Geometron with two phases. During birth it flickers and turns toward its
 * first waypoint. After birth it chases the player's spaceGuard by overwriting waypoint 0 each
 * tick and steering to it. HitByBullet spends shield and throws off sparks. Draw renders the
 * cached "swarmer" model only on ticks where Update has set drawModel. A damaged swarmer leaks
 * trail particles, and one that stops moving for too long destroys itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class Swarmer : Geometron
    {
        /// <summary>
        /// A fresh swarmer survives three hits and is destroyed by the fourth. Any value below this
        /// marks it as damaged in Update.
        /// </summary>
        const int DEFAULT_SHIELD = 4;
        /// <summary>
        /// Also used as the stall limit: a swarmer that stays still for more than this many
        /// consecutive ticks destroys itself.
        /// </summary>
        const int BIRTH_TICK_MAX = 100;
        int spaceGuardLinedUp = 0;
        int birthTick = 0;

        Vector3 gunDirection = Vector3.Zero;
        int Shield = DEFAULT_SHIELD;
        bool drawModel = true;

        int hit = 0;

        public Swarmer(GameEngine ge)
            : base(ge)
        {
            Radius = 1.0f;
            ScoreValue = 250;
            ModelScale = 0.03f;
            heading = Utils.RandomInt(0, 359);
            Velocity = 0.1f;
            RadarColour = Color.Red;
            IsRadarVisible = true;
        }

        public override void Update()
        {
            BirthScaleModel();

            // while 'birthTick' < BIRTH_TICK_MAX we're being born
            if (!beingSucked && birthTick >= BIRTH_TICK_MAX)
            {
                // Captured before steering so that the stall test below can tell whether this tick
                // moved the swarmer.
                oldPosition = Position;
                drawModel = true;

                // A damaged swarmer leaks a particle with chance 1/Shield per tick: 1/3 at Shield
                // 3, 1/2 at Shield 2, and a threshold of 1.0 at Shield 1.
                if (Shield < DEFAULT_SHIELD)
                {
                    if (Utils.RandomFloat(0, 1) < (1.0f / Shield))
                    {
                        int rc = Utils.RandomInt(0, 3);
                        Color c = Color.DarkGray;
                        switch (rc)
                        {
                            case 0:
                                c = Color.LightSalmon;
                                break;
                            case 1:
                                c = Color.Red;
                                break;
                            case 2:
                                c = Color.DarkGray;
                                break;
                            case 3:
                                c = Color.Gray;
                                break;
                        }
                        // The direction vector is negated, so the particle drifts backward from a
                        // heading near the current one. It lives 140 to 160 ticks, forming a
                        // trail.
                        ge.Particles.AddParticle(Particle.eParticleType.Point,
                            Position,
                            -Utils.Dir360[Utils.RandomHeading360(heading, -10, 10)],
                            Utils.RandomFloat(0.1f, 0.2f),// velocity
                            0,
                            0,
                            Utils.RandomInt(140, 160), // life
                            c,
                            false,
                            Utils.RandomFloat(0.4f, 0.6f));
                    }
                }
                if (WayPoints.Count > 0)
                {
                    // Waypoint 0 is overwritten with the player's current position every tick, so
                    // the swarmer chases the player rather than a fixed point.
                    WayPoints[0] = spaceGuard.Position;
                }


                if (WayPoints.Count > 0)
                {
                    // The first tick after birth only sets the flag; steering starts on the
                    // following tick.
                    if (!headingSet)
                    {
                        headingSet = true;
                    }
                    else
                    {
                        HeadToWaypointWithReverse(0.8f);
                    }
                }

                // Worked case with BIRTH_TICK_MAX at 100: the 101st consecutive tick without
                // movement pushes suicideTick to 101 and triggers the explosion. Any movement
                // resets the count to zero.
                if (Position == oldPosition)
                {
                    suicideTick++;
                    if (suicideTick > BIRTH_TICK_MAX)
                    {
                        ge.Particles.NewParticleCircleRandomVelLine(
                            32, // number particles
                            Position, // position
                            Vector3.Zero, // velocity
                            0.25f,  // min velocity
                            0.75f,  // max velocity
                            1f,    // scale
                            60,    // life
                            Color.Pink,
                            3f);    // linewidth
                        // Unlike a killing hit, this path does not set OkToRemove and yields no
                        // score. It deactivates the swarmer and raises Destroyed only when a
                        // handler is attached.
                        Active = false;
                        if (Destroyed != null)
                        {
                            Destroyed(this);
                        }
                    }
                }
                else
                {
                    suicideTick = 0;
                }
            }
            else  // still being born
            {
                // This branch also runs after birth whenever beingSucked is true, so birthTick
                // keeps rising and the model flickers the same way.
                birthTick++;
                // Flicker: the model is shown on one tick in six (birthTick 6, 12, 18 …) and
                // hidden on the rest.
                if (birthTick % 6 == 0)
                {
                    drawModel = true;
                }
                else
                {
                    drawModel = false;
                }
                // fly towards way point
                if (WayPoints.Count > 0)
                {
                    Velocity = 0.4f;
                    Vector3 newPos = Position;
                    // newHeading feeds the rotation below. Heading 0 gives Rotation.Z of −π/2 and
                    // heading 90 gives 0, so the model's rotation is a quarter turn back from the
                    // heading angle.
                    int newHeading = heading;
                    // As with the other Geometrons, the birth step of 0.4 × 0.04 only turns the
                    // model toward the waypoint; Position stays. Velocity keeps the value 0.4 from
                    // then on and is used after birth.
                    CalcNewPositionAndHeading(Position, WayPoints[0], heading, Velocity * 0.04f, ref newPos, ref newHeading);

                    // we want the rotation to traverse the 0/360 discontinuity, thus the calculation above - what it does will mean
                    // that rotating a model will take deterministic amounts of time between headings
                    Rotation.Z = -(float)Math.PI / 2.0f + newHeading * Utils.RADIANS_PER_DEGREE;
                }
            }
            consts.FixPosAtPlayfield(ref Position);
        }

        /// <summary>
        /// Returns ScoreValue (250) only for the hit that empties the shield, and 0 for every other
        /// hit.
        /// </summary>
        public override int HitByBullet(Blob3D bullet, int angle)
        {
            int tot = 0;
            int bullet_angle = angle;

            // Adds four pink line sparks per hit. Each uses an angle from the 140–220 range given
            // relative to the bullet angle, and lives about 20 to 40 ticks.
            for (int i = 0; i < 4; i++)
            {
                angle = Utils.RandomHeading360(bullet_angle, 180 - 40, 180 + 40);
                ge.Particles.AddParticle(Particle.eParticleType.Line,
                    Position,
                    Utils.Dir360[angle],
                    Utils.RandomFloat(0.2f, 0.4f),
                    -angle - 90, // rotation
                    1.0f,
                    10 + Utils.RandomInt(10, 30), // life
                    Color.Pink,
                    false,
                    2.0f);
            }
            // Shield falls by one per hit, so starting from 4 the fourth hit reaches 0. hit starts
            // the 10-frame countdown that Draw reads.
            Shield--;
            hit = 10;
            if (Shield <= 0)
            {
                ge.Particles.NewParticleCircleRandomVelLine(
                    32, // number particles
                    Position, // position
                    Vector3.Zero, // velocity
                    0.25f,  // min velocity
                    0.75f,  // max velocity
                    1f,    // scale
                    60,    // life
                    Color.Red,
                    1f);    // line width
                Active = false;
                OkToRemove = true;
                tot = ScoreValue;
                if (Destroyed != null)
                {
                    Destroyed(this);
                }
            }
            return tot;
        }

        public override void Draw()
        {
            // Opaque blending and default depth testing are set on every call, since other drawing
            // such as SpriteBatch can leave the device in different states.
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;

            string modelName = "swarmer";
            // While hit is positive it counts down by one per Draw call. Both branches draw only
            // when drawModel is set, at scale ModelScale × modelScaleTick, that is 0.03 ×
            // modelScaleTick.
            if (hit > 0)
            {
                hit--;
                if (drawModel)
                {
                    ge.ModelCache.DrawModel(modelName,
                        Position,
                        ModelScale * modelScaleTick,
                        Vector3.Zero,
                        Vector3.One);
                }
            }
            else
            {
                if (drawModel)
                {
                    ge.ModelCache.DrawModel(modelName,
                        Position,
                        ModelScale * modelScaleTick,
                        Vector3.Zero,
                        Vector3.One);
                }
            }
        }
    }
}
