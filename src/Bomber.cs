/*
 * Runs one bomber enemy per game tick. Update counts down to a respawn, or flickers through a
 * 100-tick birth phase while turning toward its first waypoint, or, once born, steers at the
 * spaceGuard. A born bomber drops a stationary bomb after holding aim for 100 ticks and explodes
 * by itself after idling. HitByBullet spends the shield and, on a kill, sets the respawn delay
 * that Update counts down. Draw renders the "bomber" model scaled by the birth growth factor and a
 * bounded pulse value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class Bomber : Geometron
    {
        private const int DEFAULT_SHIELD = 1;
        /// <summary>
        /// Length of the birth phase in ticks, also reused as the limit on consecutive motionless
        /// ticks.
        /// </summary>
        private const int BIRTH_TICK_MAX = 100;

        /// <summary>
        /// Multiplier on the draw scale, started at 1.0 and passed to Utils.Bounce with bounds 1.0
        /// and 1.1 on every Draw.
        /// </summary>
        float sizeDelta = 0.0f;
        float sizeDeltaTick = 0.0f;

        /// <summary>
        /// Counts consecutive ticks that Rotation.Z stays within 6 degrees of the direction to the
        /// spaceGuard; any tick outside resets it.
        /// </summary>
        private int spaceGuardLinedUp = 0;

        int birthTick = 0;
        bool drawModel = true;


        /// <summary>
        /// Set to 10 by HitByBullet and counted down once per Draw call.
        /// </summary>
        int hit = 0;
        Vector3 gunDirection = Vector3.Zero;

        int Shield = DEFAULT_SHIELD;     

        public Bomber(GameEngine ge)
            : base(ge)
        {
            Radius = 1.0f;
            this.ScoreValue = 250;
            ModelScale = 0.03f;
            heading = Utils.RandomInt(0, 359);

            Velocity = 0.1f; // A default.
            RadarColour = Color.Purple;

            sizeDelta = 1.0f;
            sizeDeltaTick = 0.02f;
        }


        public override void Update()
        {
            // Do nothing and count down ready for rebirth.
            if (TicksBeforeRebirth > 0)
            {
                // While this is above zero the rest of Update is skipped, so the bomber neither
                // moves nor fires; only the final playfield clamp runs.
                TicksBeforeRebirth--;

                if (TicksBeforeRebirth == 0)
                {
                    // Rebirth - could change characteristics here
                    heading = Utils.RandomInt(0, 359);
                    // Resetting the scale factor and birth counter sends the respawned bomber back
                    // through the flickering birth phase.
                    modelScaleTick = 0.0f;
                    birthTick = 0;
                    // Respawns within ±22 on X and Y at Z = 0, inside the clamp limits.
                    Position = Utils.RandomVector3XYZ(-22.0f, 22.0f, -22.0f, 22.0f, 0.0f, 0.0f);
                    Shield = DEFAULT_SHIELD;

                    Active = true;
                }
            }
            else
            {
                BirthScaleModel();

                // Full behaviour needs 100 completed birth ticks and beingSucked cleared;
                // otherwise the birth branch runs.
                if (!beingSucked && birthTick >= BIRTH_TICK_MAX)
                {
                    // Captured before steering, so the motionless check below tests only this
                    // tick's movement.
                    oldPosition = Position;
                    drawModel = true;

                    // Shield damaged for fire effect.
                    if (Shield < DEFAULT_SHIELD)
                    {
                        // Smoke comes only with the shield below its default: one of four grey or
                        // white colours, heading opposite the bomber's heading, jittered up to 10
                        // degrees.
                        if (Utils.RandomFloat(0.0f, 1.0f) < 1.0f / Shield)
                        {
                            int rnd = Utils.RandomInt(0, 3);
                            Color col = Color.DarkGray;
                            switch (rnd)
                            {
                                case 0: col = Color.Silver; break;
                                case 1: col = Color.White; break;
                                case 2: col = Color.DarkGray; break;
                                case 3: col = Color.Gray; break;
                            }

                            ge.Particles.AddParticle(Particle.eParticleType.Point, Position, -Utils.Dir360[Utils.RandomHeading360(heading, -10, 10)],
                                Utils.RandomFloat(0.1f, 0.2f), 0.0f, 0.0f, Utils.RandomInt(140, 160),
                                col, false, Utils.RandomFloat(0.4f, 0.6f));
                        }
                    }
                    
                    {
                        // Overwritten every tick, so steering aims at the spaceGuard's current
                        // position.
                        if (WayPoints.Count > 0)
                            WayPoints[0] = spaceGuard.Position;
                    }
                    

                    // Flyer heading taken care of by default.
                    if (WayPoints.Count > 0)
                    {
                        // The first tick with a waypoint only sets the flag; steering and aiming
                        // start on the next tick.
                        if (!headingSet)
                            headingSet = true;
                        else
                        {
                            HeadToWaypointWithReverse(0.8f); // It always heads backwards.

                            // Check if we are lined up to create new bullet
                            float wantedHeading = Utils.VectorToAngle(Position, spaceGuard.Position);
                            if (Math.Abs(Rotation.Z - wantedHeading) < 6 * (Math.PI / 180))
                            {
                                spaceGuardLinedUp++;

                                // Fires after exactly 100 consecutive aligned ticks and restarts
                                // the count, so at most one bomb per 100 ticks.
                                if (spaceGuardLinedUp == 100)
                                {
                                    spaceGuardLinedUp = 0;

                                    // Create new bullet
                                    GeometronBullet bullet = new GeometronBullet(ge);

                                    // The bomb has velocity zero, its own model, a Tick of 100 to
                                    // 500, and spawns 1.4 units behind the bomber.
                                    bullet.ModelName = "bomberbomb";
                                    bullet.Tick = Utils.RandomInt(100, 500);
                                    bullet.Scale = 0.02f;

                                    bullet.Position = Position - (Utils.Dir360[heading] * 1.4f);

                                    bullet.AddWaypoint(spaceGuard.Position);
                                    bullet.Rotation = Rotation;
                                    bullet.Velocity = 0.0f;
                                    bullet.Active = true;

                                    ge.CurrentLevel.LevelItems.Add(bullet);
                                }
                            }
                            else
                            {
                                spaceGuardLinedUp = 0;
                            }
                        }
                    }

                    // Destroy if motionless
                    if (Position == oldPosition)
                    {
                        suicideTick += 1;

                        // The 101st idle tick explodes the bomber and deactivates it; no respawn
                        // delay is set on this path.
                        if (suicideTick > BIRTH_TICK_MAX)
                        {
                            // Explode!
                            ge.Particles.NewParticleCircleRandomVelLine(32,
                                Position,
                                Vector3.Zero,
                                0.25f, 0.75f, 1.0f, 60, Color.Purple, 3.0f);

                            Active = false;
                            if (Destroyed != null)
                                Destroyed(this);
                        }

                    }
                    else
                        suicideTick = 0;
                }
                else
                {
                    // Birthing...do nothing.
                    birthTick += 1;

                    // Only draw 1 out of X
                    if (birthTick % 6 == 0)
                        drawModel = true;
                    else
                        drawModel = false;

                    if (WayPoints.Count > 0)
                    {
                        // During birth only the heading changes: position results go to a local
                        // copy. Heading 90 gives Rotation.Z = -π/2 + π/2 = 0.
                        Velocity = 0.1f;
                        Vector3 pos = Position;
                        int head = heading;

                        CalcNewPositionAndHeading(Position, WayPoints[0], heading, Velocity * 0.04f, ref pos, ref head);
                        Rotation.Z = -MathHelper.PiOver2 + (head * Utils.RADIANS_PER_DEGREE);
                    }
                }


                // Thrust
                if (Utils.RandomFloat(0.0f, 1.0f) < 0.3f)
                {
                    int partHeading = RandomHeading(heading, -30, 30);
                }
            }

            consts.FixPosAtPlayfield(ref Position);
        }


        /// <summary>
        /// Returns ScoreValue (250) only on the destroying hit, otherwise 0.
        /// </summary>
        public override int HitByBullet(Blob3D bullet, int angle)
        {
            int scoreVal = 0;

            int angleSav = angle;

            // Bullet Explode
            for (int i = 0; i < 4; ++i)
            {
                // Four fragments at offsets of 140 to 220 degrees from the incoming angle;
                // angleSav keeps the original.
                angle = Utils.RandomHeading360(angleSav, 140, 220);
                ge.Particles.AddParticle(Particle.eParticleType.Line, Position, Utils.Dir360[angle],
                    Utils.RandomFloat(0.2f, 0.4f), -angle - 90, 1.0f, 10 + Utils.RandomInt(10, 30), Color.Purple, false, 2.0f);
            }

            // Shield
            Shield -= 1;
            hit = 10;
            if (Shield <= 0)
            {
                ge.Particles.NewParticleCircleRandomVelLine(32,
                    Position,
                    Vector3.Zero,
                    0.25f, 0.75f, 1.0f, 60, Color.Purple, 1.0f);

                Active = false;
                scoreVal = ScoreValue;

                if (Destroyed != null)
                {
                    // The 10 to 100 tick respawn delay is set only when a Destroyed handler is
                    // attached.
                    TicksBeforeRebirth = Utils.RandomInt(10, 100);
                    Destroyed(this);
                }
            }

            return scoreVal;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;

            string modelName = "bomber";          

            Utils.Bounce(ref sizeDelta, ref sizeDeltaTick, 1.0f, 1.1f);

            if (hit > 0)
            {
                hit--;

                // drawModel is false on five of six birth ticks, making it flicker; the model is
                // drawn with zero rotation.
                if (drawModel)
                    ge.ModelCache.DrawModel(modelName, Position, ModelScale * modelScaleTick * sizeDelta, Vector3.Zero, Vector3.One);
            }
            else
            {
                if (drawModel)
                    ge.ModelCache.DrawModel(modelName, Position, ModelScale * modelScaleTick * sizeDelta, Vector3.Zero, Vector3.One);
            }
        }
    }
}
