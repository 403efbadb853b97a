/*
 * An enemy that chases and shoots at the space guard, cycling through a birth phase, a hunting
 * phase, death, and a timed respawn. Update runs the birth phase, where the model flickers and
 * turns toward its waypoint, until birthTick reaches BIRTH_TICK_MAX. In the hunting phase, each
 * tick it retargets waypoint 0 onto the space guard, steers, fires after staying lined up, and
 * explodes itself if it stops moving. HitByBullet spends the shield and, on destruction, can set
 * TicksBeforeRebirth, which Update counts down before respawning. Draw renders the model only when
 * Update left drawModel true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class Baiter : Geometron
    {
        /// <summary>
        /// Counts consecutive ticks with the nose within 6 degrees of the space guard; reaching 40
        /// fires a bullet and restarts the count.
        /// </summary>
        int spaceGuardLinedUp = 0;
        const int DEFAULT_SHIELD = 1;
        /// <summary>
        /// Ticks spent in the birth phase; the Baiter only hunts once this reaches BIRTH_TICK_MAX,
        /// and it is zeroed on each respawn.
        /// </summary>
        int birthTick = 0;
        const int BIRTH_TICK_MAX = 100;
        /// <summary>
        /// Update clears this on birth-phase ticks that are not a multiple of 6, so Draw skips the
        /// model and it appears to flicker.
        /// </summary>
        bool drawModel=true;
        /// <summary>
        /// Set to 10 by each bullet hit and counted down once per Draw call.
        /// </summary>
        int hit = 0;
        Vector3 gunDirection = Vector3.Zero;

        /// <summary>
        /// Hits left before destruction; with DEFAULT_SHIELD at 1, a single hit destroys the
        /// Baiter.
        /// </summary>
        int Shield = DEFAULT_SHIELD;

        public Baiter(GameEngine ge)
            : base(ge)
        {
            Radius = 1;
            ScoreValue = 1000;
            ModelScale = 0.15f;
            // Heading is in whole degrees and indexes Utils.Dir360.
            heading = Utils.RandomInt(0, 359);
            Velocity = 0.8f;
            IsRadarVisible = true;
            RadarColour = Color.DarkGreen;
        }

        public override void Update()
        {
            // While TicksBeforeRebirth is positive, the Baiter is waiting to respawn and does
            // nothing else this tick except the playfield clamp at the end.
            if (this.TicksBeforeRebirth > 0)
            {
                this.TicksBeforeRebirth--;

                if (this.TicksBeforeRebirth == 0)
                {
                    // Reaching zero respawns it. It gets a new heading and a zero model scale and
                    // birth counter, so the birth phase replays. It is placed at a random X and Y
                    // within ±22 on the Z = 0 plane, with a full shield.
                    this.heading = Utils.RandomInt(0, 359);
                    this.modelScaleTick = 0;
                    birthTick = 0;
                    this.Position = Utils.RandomVector3XYZ(-22f, 22f, -22f, 22f, 0, 0);
                    this.Shield = DEFAULT_SHIELD;
                    this.Active = true;
                }
            }
            else
            {
                BirthScaleModel();

                // Hunting needs the birth phase finished and the Baiter not being sucked.
                // Otherwise the else branch runs, which also keeps the flicker going while it is
                // sucked.
                if (this.beingSucked == false && birthTick >= BIRTH_TICK_MAX)
                {
                    // Recorded before any movement so the stuck check further down can tell
                    // whether this tick moved it.
                    oldPosition = Position;
                    drawModel = true;

                    // hit_shield makes lights
                    if (Shield < DEFAULT_SHIELD)
                    {

                        // Sparks trail behind the Baiter, within 10 degrees of its reverse
                        // heading, in one of four greys picked at random; DarkGray is also the
                        // fallback colour.
                        if (Utils.RandomFloat(0, 1f) < 1f / Shield)
                        {
                            int rr = Utils.RandomInt(0, 3);
                            Color c = Color.DarkGray;
                            switch (rr)
                            {
                                case 0:
                                    c = Color.Silver;
                                    break;
                                case 1:
                                    c = Color.White;
                                    break;
                                case 2:
                                    c = Color.DarkGray;
                                    break;
                                case 3:
                                    c = Color.Gray;
                                    break;
                            }

                            ge.Particles.AddParticle(Particle.eParticleType.Point,
                                Position,
                                -Utils.Dir360[Utils.RandomHeading360(heading, -10, 10)],
                                Utils.RandomFloat(0.1f, 0.2f), 0, 0,
                                Utils.RandomInt(140, 160), // duration
                                c,
                                false, // fadeAfter
                                Utils.RandomFloat(0.4f, 0.6f));
                        }
                    }

                    // Waypoint 0 is overwritten each tick with the guard's current position, so
                    // steering chases where the guard is now.
                    if (this.WayPoints.Count > 0)
                    {
                        this.WayPoints[0] = this.spaceGuard.Position;
                    }
                    

                    if (this.WayPoints.Count > 0)
                    {

                        // heading not currently set, so set it directly
                        if (!this.headingSet)
                        {
                            this.headingSet = true;
                        }
                        else
                        {

                            HeadToWaypointWithReverse(0.8f);

                            // The angle to the guard is compared in radians with Rotation.Z; 6 *
                            // PI / 180 is a 6 degree tolerance, about 0.105 rad.
                            float gunVectorRadians = Utils.VectorToAngle(this.Position, this.spaceGuard.Position);

                            if (Math.Abs(this.Rotation.Z - gunVectorRadians) < 6 * Math.PI / 180)
                            {
                                this.spaceGuardLinedUp++;
                                // Fires only on exactly the 40th aligned tick and then resets, so
                                // steady aim gives one bullet every 40 ticks; any misaligned tick
                                // zeroes the count.
                                if (this.spaceGuardLinedUp == 40)
                                {
                                    this.spaceGuardLinedUp = 0;
                                    GeometronBullet bullet = new GeometronBullet(this.ge);
                                    // The bullet spawns 1.4 units ahead along the heading and
                                    // homes on a snapshot of the guard's position taken now.
                                    bullet.Position = this.Position + Utils.Dir360[this.heading] * 1.4f;
                                    
                                    bullet.AddWaypoint(this.spaceGuard.Position);

                                    bullet.Rotation = this.Rotation;

                                    bullet.Velocity = 0.2f;
                                    bullet.Active = true;

                                    this.ge.CurrentLevel.LevelItems.Add(bullet);
                                }
                            }
                            else
                            {
                                this.spaceGuardLinedUp = 0;
                            }
                        }

                    }

                    // A Position unchanged since the start of this tick counts as stuck. After
                    // more than BIRTH_TICK_MAX stuck ticks in a row (101), the Baiter blows itself
                    // up and raises Destroyed. Unlike HitByBullet, this path sets no
                    // TicksBeforeRebirth.
                    if (this.Position == oldPosition)
                    {
                        suicideTick++;
                        if (suicideTick > BIRTH_TICK_MAX)
                        {
                            this.ge.Particles.NewParticleCircleRandomVelLine(32, // number
                                this.Position, Vector3.Zero, 0.25f, 0.75f,
                                1f, // radius
                                60, // duration
                                Color.Green, 3f);

                            this.Active = false;

                            if (this.Destroyed != null)
                            {
                                this.Destroyed(this);
                            }
                        }
                    }
                    else
                    {
                        suicideTick = 0;
                    }
                }
                else
                {
                    // Birth phase, also used while being sucked. birthTick keeps climbing, and the
                    // model is drawn only when it is a multiple of 6, for example on ticks 6, 12
                    // and 18.
                    birthTick++;

                    if (birthTick % 6 == 0)
                    {
                        drawModel = true;
                    }
                    else
                    {
                        drawModel = false;
                    }

                    // Only newHead is used here, to turn the model; newPos, from a step of 0.4 *
                    // 0.04 = 0.016, is not written to Position. Velocity is set to 0.4, and
                    // nothing in this class sets it back to the constructor's 0.8.
                    if (this.WayPoints.Count > 0)
                    {
                        Velocity = 0.4f;
                        Vector3 newPos = Position;
                        int newHead = heading;
                        CalcNewPositionAndHeading(this.Position, this.WayPoints[0], this.heading, Velocity * 0.04f, ref newPos, ref newHead);

                        // Converts degrees to radians, with a -90° offset so heading 0 matches the
                        // model's orientation.
                        Rotation.Z = - MathHelper.PiOver2 + newHead * Utils.RADIANS_PER_DEGREE;
                    }
                }

                // Exhaust puffs appear on about 30% of ticks whenever the Baiter is not waiting to
                // respawn. They start 0.6 units behind it, spread up to 30 degrees either side of
                // its reverse heading, and are half green and half yellow.
                if (Utils.RandomFloat(0, 1f) < 0.3f)
                {
                    int r = RandomHeading(this.heading, -30, 30);
                    Vector3 exhaustPos = Position - Utils.Dir360[heading] * 0.6f;

                    if (Utils.RandomFloat(0, 1f) < 0.5f)
                    {
                        ge.Particles.AddParticle(Particle.eParticleType.Point,
                           exhaustPos,
                           -Utils.Dir360[r],
                           0.01f, 0f, 0f,
                           Utils.RandomInt(1, 90),
                           Color.Green, false, 0.25f);
                    }
                    else
                    {
                        ge.Particles.AddParticle(Particle.eParticleType.Point,
                           exhaustPos,
                           -Utils.Dir360[r],
                           0.01f, 0f, 0f,
                           Utils.RandomInt(1, 90),
                           Color.Yellow, false, 0.25f);
                    }
                }
            }

            // Runs on every tick, including the respawn wait, to keep Position within the
            // playfield.
            consts.FixPosAtPlayfield(ref this.Position);
        }

        /// <summary>
        /// Sprays four green line particles, each 140 to 220 degrees off the incoming angle so they
        /// fly roughly opposite it. Then it spends one shield point and returns ScoreValue only
        /// when that destroys the Baiter, otherwise 0.
        /// </summary>
        public override int HitByBullet(Blob3D bullet, int angle)
        {
            int scoreToAdd = 0;
            int angleOrg = angle;

            for (int i = 0; i < 4; i++)
            {
                angle = Utils.RandomHeading360(angleOrg, 140,220);
                ge.Particles.AddParticle(Particle.eParticleType.Line,
                    Position,
                    Utils.Dir360[angle],
                    Utils.RandomFloat(0.2f, 0.4f),
                    -angle - 90, 1f, 10 + Utils.RandomInt(10, 30), Color.Green, false, 2);
            }

            --Shield;
            this.hit = 10;

            if (Shield <= 0)
            {
                this.ge.Particles.NewParticleCircleRandomVelLine(32, // number
                    this.Position, Vector3.Zero, 0.25f, 0.75f,
                    1, // radius
                    60, // duration
                    Color.Green, 1f);

                this.Active = false;
                scoreToAdd = this.ScoreValue;

                if (this.Destroyed != null)
                {
                    // The respawn delay of 10 to 100 ticks is set only when a Destroyed handler
                    // exists; without one, this method leaves TicksBeforeRebirth unchanged.
                    TicksBeforeRebirth = Utils.RandomInt(10, 100);
                    this.Destroyed(this);
                }
            }

            return scoreToAdd;
        }

        public override void Draw()
        {
            // Sets opaque blending and default depth testing so the 3D model draws with depth
            // regardless of the render state left by earlier drawing.
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;

            string model = "baiter";

            // The hit countdown is spent once per frame. Both branches draw the same model at
            // ModelScale times modelScaleTick, which respawn resets to 0.
            if (this.hit > 0)
            {
                this.hit--;

                if (drawModel)
                {
                    ge.ModelCache.DrawModel(model, Position, this.ModelScale * this.modelScaleTick, Rotation, Vector3.One);
                }
            }
            else
            {
                if (drawModel)
                {
                    ge.ModelCache.DrawModel(model, Position, this.ModelScale * this.modelScaleTick, Rotation, Vector3.One);
                }
            }
        }
    }
}
