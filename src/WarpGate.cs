using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// The way out of a level: a swirl of WarpGateParticles drawn as lines. When the ship touches
    /// it, it goes inactive and raises Destroyed, which GameLevels turns into LevelComplete.
    /// </summary>
    public class WarpGate : Blob3D
    {
        private const int NUM_PARTICLES = 48;
        private const float RADIUS = 3.0f;
        private const float SPIN = 0.08f;
        private const float FALL = 0.03f;
        private const float TAIL = 0.5f;

        private List<WarpGateParticle> particles = new List<WarpGateParticle>();
        private VertexPositionColor[] lines = new VertexPositionColor[NUM_PARTICLES * 2];
        private BasicEffect effect;

        public WarpGate(GameEngine ge)
            : base(ge)
        {
            Position = Utils.RandomVector3XYZ(consts.PF_LEFT + RADIUS, consts.PF_RIGHT - RADIUS,
                                              consts.PF_BOTTOM + RADIUS, consts.PF_TOP - RADIUS, 0, 0);
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                WarpGateParticle p = new WarpGateParticle();
                // Heading is the particle's direction from the centre, Tick its distance.
                p.Heading = Utils.Dir360[Utils.RandomInt(0, 359)];
                p.Tick = Utils.RandomFloat(0.2f, RADIUS);
                p.Colour = Utils.RandomInt(0, 1) == 0 ? Color.Cyan : Color.White;
                particles.Add(p);
            }
            effect = new BasicEffect(ge.Device);
        }

        /// <summary>
        /// Each particle turns round the centre and falls inward, starting again at the rim.
        /// </summary>
        public override void Update()
        {
            Matrix spin = Matrix.CreateRotationZ(SPIN);
            Matrix tail = Matrix.CreateRotationZ(-TAIL);
            foreach (WarpGateParticle p in particles)
            {
                p.Heading = Vector3.Transform(p.Heading, spin);
                p.Tick -= FALL;
                if (p.Tick < 0.2f)
                    p.Tick = RADIUS;
                p.Position = Position + p.Heading * p.Tick;
                p.OldPosition = Position + Vector3.Transform(p.Heading, tail) * (p.Tick + TAIL);
            }
        }

        /// <summary>
        /// Touching the gate costs no shield; it ends the level.
        /// </summary>
        public override bool CollideRectF(Vector3 aPos, float aWidth, float aHeight, ref int shield)
        {
            if (Active && System.Math.Abs(Position.X - aPos.X) < aWidth / 2 + RADIUS / 2
                && System.Math.Abs(Position.Y - aPos.Y) < aHeight / 2 + RADIUS / 2)
            {
                shield = 0;
                Active = false;
                OkToRemove = true;
                if (Destroyed != null)
                    Destroyed(this);
                return true;
            }
            return false;
        }

        public override void Draw()
        {
            for (int i = 0; i < particles.Count; i++)
            {
                lines[i * 2] = new VertexPositionColor(particles[i].OldPosition, particles[i].Colour);
                lines[i * 2 + 1] = new VertexPositionColor(particles[i].Position, particles[i].Colour);
            }

            effect.World = Matrix.Identity;
            effect.View = ge.Camera.View;
            effect.Projection = ge.Camera.Projection;
            effect.VertexColorEnabled = true;
            effect.CurrentTechnique.Passes[0].Apply();
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineList, lines, 0, particles.Count);
        }
    }
}
