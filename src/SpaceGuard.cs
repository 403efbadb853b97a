/*
 * Each Update reads the keyboard and the first gamepad, moves the ship, sets its heading, fires
 * when the cooldown allows and, outside its safe time, takes damage from level parts it touches.
 * The constructor registers the ship as ge.SpaceGuard, where bullets add their score. Two
 * countdowns set the timing: fireTick spaces the shots, and safeTick gives immunity after a hit,
 * which Draw shows as flicker. Movement and firing are reported to GameLevels as the events "move"
 * and "fire".
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    /// <summary>
    /// The player's ship. It moves with the arrow keys, WASD or the left stick, fires along its
    /// heading, and loses shield to whatever it touches; at no shield it explodes and goes inactive.
    /// </summary>
    public class SpaceGuard : Blob3D
    {
        private const float SPEED = 0.4f;
        private const int FIRE_DELAY = 8;
        private const int SAFE_TICKS = 60;
        private const float SIZE = 1.5f;
        public const int DEFAULT_SHIELD = 3;

        public int Score = 0;
        public int Shield = DEFAULT_SHIELD;

        /// <summary>
        /// Whole degrees, 0 to 359: the direction of the last movement, or of the right stick.
        /// </summary>
        private int heading = 0;
        private int fireTick = 0;
        private int safeTick = 0;

        public SpaceGuard(GameEngine ge)
            : base(ge)
        {
            ge.SpaceGuard = this;
        }

        public override void Update()
        {
            KeyboardState ks = Keyboard.GetState();
            GamePadState pad = GamePad.GetState(PlayerIndex.One);

            Vector2 move = pad.ThumbSticks.Left;
            if (ks.IsKeyDown(Keys.Left) || ks.IsKeyDown(Keys.A))
                move.X -= 1;
            if (ks.IsKeyDown(Keys.Right) || ks.IsKeyDown(Keys.D))
                move.X += 1;
            if (ks.IsKeyDown(Keys.Up) || ks.IsKeyDown(Keys.W))
                move.Y += 1;
            if (ks.IsKeyDown(Keys.Down) || ks.IsKeyDown(Keys.S))
                move.Y -= 1;

            if (move != Vector2.Zero)
            {
                heading = AngleToHeading(move);
                // The heading is taken before this. Normalising makes diagonal keys, whose sum (1,
                // 1) has length 1.41, and any partial stick push all move at exactly SPEED.
                move.Normalize();
                Position.X += move.X * SPEED;
                Position.Y += move.Y * SPEED;
                consts.FixPosAtPlayfield(ref Position);
                ge.GameLevels.Event("move");
            }

            if (pad.ThumbSticks.Right != Vector2.Zero)
                heading = AngleToHeading(pad.ThumbSticks.Right);
            // A heading of 90, straight up, gives a Rotation.Z of 0, and a heading of 0 gives
            // -PI/2.
            Rotation.Z = -MathHelper.PiOver2 + heading * Utils.RADIANS_PER_DEGREE;

            // After a shot, fireTick counts down from 8 over the next 8 Updates, so the earliest
            // next shot comes 9 frames later.
            if (fireTick > 0)
                fireTick--;
            else if (ks.IsKeyDown(Keys.Space) || ks.IsKeyDown(Keys.LeftControl)
                     || pad.IsButtonDown(Buttons.A) || pad.Triggers.Right > 0.5f)
            {
                Fire();
                ge.GameLevels.Event("fire");
            }

            if (safeTick > 0)
                safeTick--;
            else
            {
                int damage = 0;
                // A hit only counts when it reports damage. The warp gate returns true with zero
                // damage, so touching it costs no shield and starts no safe time.
                if (ge.GameLevels.CollideLevelParts(Position, SIZE, SIZE, ref damage) && damage > 0)
                {
                    Shield -= damage;
                    // The next 60 Updates skip collisions, and the 61st checks again.
                    safeTick = SAFE_TICKS;
                    if (Shield <= 0)
                    {
                        Shield = 0;
                        ge.Particles.NewParticleCircleRandomVelLine(48, Position, Vector3.Zero,
                            0.25f, 0.75f, 1.0f, 90, Color.White, 3.0f);
                        Active = false;
                    }
                }
            }
        }

        private void Fire()
        {
            fireTick = FIRE_DELAY;
            SpaceGuardBullet bullet = new SpaceGuardBullet(ge, heading);
            bullet.Position = Position + Utils.Dir360[heading] * SIZE;
            bullet.Active = true;
            ge.CurrentLevel.LevelItems.Add(bullet);
        }

        private static int AngleToHeading(Vector2 direction)
        {
            int h = (int)Math.Round(Math.Atan2(direction.Y, direction.X) / Utils.RADIANS_PER_DEGREE);
            // Atan2 gives -180 to 180 degrees. Adding 360 before the modulo brings negatives into
            // range, so (0, -1) gives -90 and then 270.
            return (h + 360) % 360;
        }

        public override void Draw()
        {
            ge.Device.BlendState = BlendState.Opaque;
            ge.Device.DepthStencilState = DepthStencilState.Default;

            // Flickers while it is safe after a hit.
            if (safeTick % 8 < 4)
            {
                ge.ModelCache.DrawModel("spaceGuardPlayer", Position, 1.0f, Rotation, Vector3.One);
                ge.ModelCache.DrawModel("spaceGuardPlayerGun", Position + Utils.Dir360[heading] * 0.9f, 1.0f, Rotation, Vector3.One);
            }
        }
    }
}
