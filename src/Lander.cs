/*
 * Runs one lander enemy per tick. After a flickering 100-tick birth it claims a free humanoid,
 * chases it, and on contact calls HitByLander and becomes a mutant. A mutant then chases the
 * spaceGuard at higher speed. GetHumanoid marks its choice with LockedByLander and skips humanoids
 * already marked by other landers. While aimed at the spaceGuard for 400 consecutive ticks it
 * fires a moving bullet ahead of itself. It explodes by itself after idling, and after a bullet
 * kill it respawns once TicksBeforeRebirth runs out. Draw switches between the "lander" and
 * "mutant" models.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class Lander : Geometron
    {
        private const int DEFAULT_SHIELD = 1;
        /// <summary>
        /// Birth length in ticks, also the limit on consecutive motionless ticks.
        /// </summary>
        private const int BIRTH_TICK_MAX = 100;

        /// <summary>
        /// Consecutive ticks aimed within 6 degrees of the spaceGuard; any miss resets it to zero.
        /// </summary>
        private int spaceGuardLinedUp = 0;

        int birthTick = 0;
        bool drawModel = true;


        int hit = 0;
        Vector3 gunDirection = Vector3.Zero;

        int Shield = DEFAULT_SHIELD;


        /// <summary>
        /// Set on reaching the humanoid; it switches the target to the spaceGuard, raises speed to
        /// 0.2 and selects the mutant model until respawn.
        /// </summary>
        bool mutant = false;
        /// <summary>
        /// The claimed humanoid; null until GetHumanoid finds one, and cleared when that humanoid
        /// goes inactive.
        /// </summary>
        Humanoid humanoid = null;


        public Lander(GameEngine ge)
            : base(ge)
        {
            Radius = 1.0f;
            this.ScoreValue = 100;
            ModelScale = 0.02f;
            heading = Utils.RandomInt(0, 359);


            mutant = false;

            Velocity = 0.15f; // A default.

            RadarColour = Color.Green;
            IsRadarVisible = true;
        }

        /// <summary>
        /// Takes the first active, unlocked humanoid in the current level and locks it; if none
        /// qualifies, humanoid stays null.
        /// </summary>
        private void GetHumanoid()
        {
            foreach (Blob3D itm in ge.GameLevels.CurrentLevel.LevelItems)
            {
                if (itm is Humanoid)
                {
                    if (itm.Active && !(itm as Humanoid).LockedByLander)
                    {
                        humanoid = itm as Humanoid;
                        humanoid.LockedByLander = true;
                        break;
                    }
                }
            }
        }


        public override void Update()
        {
            // Do nothing and count down ready for rebirth.
            if (TicksBeforeRebirth > 0)
            {
                // While counting down, no movement, firing or thrust happens; only the clamp runs.
                TicksBeforeRebirth--;

                if (TicksBeforeRebirth == 0)
                {
                    // Rebirth - could change characteristics here
                    heading = Utils.RandomInt(0, 359);
                    // Restarts the birth phase and clears mutant, so a respawned lander hunts
                    // humanoids again.
                    modelScaleTick = 0.0f;
                    birthTick = 0;
                    Position = Utils.RandomVector3XYZ(-22.0f, 22.0f, -22.0f, 22.0f, 0.0f, 0.0f);
                    Shield = DEFAULT_SHIELD;
                    mutant = false;
                    Active = true;
                }
            }
            else
            {
                BirthScaleModel();

                // Full behaviour needs 100 birth ticks and beingSucked cleared.
                if (!beingSucked && birthTick >= BIRTH_TICK_MAX)
                {
                    // Captured before steering so the motionless check compares with this tick's
                    // start.
                    oldPosition = Position;
                    drawModel = true;

                    // Shield damaged for fire effect.
                    if (Shield < DEFAULT_SHIELD)
                    {
                        // Smoke only with the shield below default, heading opposite the lander's
                        // heading with up to 10 degrees of jitter.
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

                    // A mutant tracks the spaceGuard's live position at 0.2, up from the default
                    // 0.15.
                    if (mutant)
                    {
                        if (WayPoints.Count > 0)
                            WayPoints[0] = spaceGuard.Position;

                        Velocity = 0.2f;
                    }
                    else
                    {
                        if (humanoid == null)
                        {
                            // Without a target, the lander searches only on ticks where
                            // RandomInt(0, 10) returns 0, spreading level scans over time.
                            if (Utils.RandomInt(0, 10) == 0)
                            {
                                GetHumanoid();
                            }
                        }
                        else
                        {
                            // Humanoid grabbed by Lander?
                            if (WayPoints.Count > 0)
                                WayPoints[0] = humanoid.Position;

                            // Contact uses radius 1 for both objects; the humanoid is notified and
                            // the lander turns mutant in the same tick.
                            if (humanoid.Active)
                            {
                                if (Utils.CollideSQRT(1.0f, Position, 1.0f, humanoid.Position))
                                {
                                    humanoid.HitByLander();
                                    mutant = true;
                                }
                            }
                            else
                                humanoid = null;
                        }
                    }

                    // Flyer heading taken care of by default.
                    if (WayPoints.Count > 0)
                    {
                        // The first tick with a waypoint only sets the flag; steering starts on
                        // the next.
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

                                // One shot per 400 consecutive aligned ticks, then the count
                                // restarts.
                                if (spaceGuardLinedUp == 400)
                                {
                                    spaceGuardLinedUp = 0;

                                    // Create new bullet
                                    GeometronBullet bullet = new GeometronBullet(ge);

                                    // The bullet spawns 1.4 units ahead and moves at 0.2 toward
                                    // the spaceGuard's position at firing time.
                                    bullet.Position = Position + (Utils.Dir360[heading] * 1.4f);

                                    bullet.AddWaypoint(spaceGuard.Position);
                                    bullet.Rotation = Rotation;
                                    bullet.Velocity = 0.2f;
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

                        // The 101st idle tick explodes the lander; no respawn delay is set here.
                        if (suicideTick > BIRTH_TICK_MAX)
                        {
                            // Explode!
                            ge.Particles.NewParticleCircleRandomVelLine(32,
                                Position,
                                Vector3.Zero,
                                0.25f, 0.75f, 1.0f, 60, Color.Green, 3.0f);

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
                        Vector3 pos = Position;
                        int head = heading;

                        // During birth only the heading turns, using step Velocity × 0.04 (0.006
                        // at 0.15); position changes go to a local copy.
                        CalcNewPositionAndHeading(Position, WayPoints[0], heading, Velocity * 0.04f, ref pos, ref head);
                        Rotation.Z = -MathHelper.PiOver2 + (head * Utils.RADIANS_PER_DEGREE);
                    }
                }


                // Thrust
                if (Utils.RandomFloat(0.0f, 1.0f) < 0.3f)
                {
                    // 30% chance per tick of a green or yellow exhaust point 0.6 units behind,
                    // opposite a heading jittered ±30 degrees, living 1 to 90 ticks.
                    int partHeading = RandomHeading(heading, -30, 30);
                    Vector3 partPos = Position - Utils.Dir360[heading] * 0.6f;

                    if (Utils.RandomFloat(0.0f, 1.0f) < 0.5f)
                        ge.Particles.AddParticle(Particle.eParticleType.Point, partPos, -Utils.Dir360[partHeading],
                            0.01f, 0, 0, Utils.RandomInt(1, 90), Color.Green, false, 0.25f);
                    else
                        ge.Particles.AddParticle(Particle.eParticleType.Point, partPos, -Utils.Dir360[partHeading],
                            0.01f, 0, 0, Utils.RandomInt(1, 90), Color.Yellow, false, 0.25f);
                }
            }

            // Clamps X to -33..33 and Y to -22..22, also while awaiting respawn.
            consts.FixPosAtPlayfield(ref Position);
        }


        /// <summary>
        /// Returns ScoreValue (100) only on the destroying hit, otherwise 0.
        /// </summary>
        public override int HitByBullet(Blob3D bullet, int angle)
        {
            int scoreVal = 0;

            int angleSav = angle;

            // Bullet Explode
            for (int i = 0; i < 4; ++i)
            {
                // Four green fragments at 140 to 220 degree offsets from the incoming angle;
                // angleSav keeps the original.
                angle = Utils.RandomHeading360(angleSav, 140, 220);
                ge.Particles.AddParticle(Particle.eParticleType.Line, Position, Utils.Dir360[angle],
                    Utils.RandomFloat(0.2f, 0.4f), -angle - 90, 1.0f, 10 + Utils.RandomInt(10, 30), Color.Green, false, 2.0f);
            }

            // Shield
            Shield -= 1;
            hit = 10;
            if (Shield <= 0)
            {                                
                ge.Particles.NewParticleCircleRandomVelLine(32,
                    Position,
                    Vector3.Zero,
                    0.25f, 0.75f, 1.0f, 60, Color.Green, 1.0f);

                Active = false;
                scoreVal = ScoreValue;

                if (Destroyed != null)
                {
                    // Respawn delay of 10 to 500 ticks, set only when a Destroyed handler exists.
                    TicksBeforeRebirth = Utils.RandomInt(10, 500);
                    Destroyed(this);
                }
            }

            return scoreVal;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;

            string modelName = "";
            if (mutant)
            {
                modelName = "mutant";
            }
            else
            {
                modelName = "lander";
            }


            if (hit > 0)
            {
                hit--;

                // Flickers during birth; unlike the bomber it draws with Rotation.
                if (drawModel)
                    ge.ModelCache.DrawModel(modelName, Position, ModelScale * modelScaleTick, Rotation, Vector3.One);
            }
            else
            {
                if (drawModel)
                    ge.ModelCache.DrawModel(modelName, Position, ModelScale * modelScaleTick, Rotation, Vector3.One);
            }
        }
    }
}
