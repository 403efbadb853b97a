/*
 * Runs a fixed pool of 8000 particles and draws them as additive sprites, projecting each 3D
 * position onto the screen. The emitter methods all end in AddParticle, which takes a spare
 * particle from the inactive list, fills it in and appends it to the active list. On each call,
 * Draw and DrawParticleLine walk the active list. Draw updates and draws only point particles, and
 * DrawParticleLine only line particles. Both move any particle whose Active flag is false back to
 * the inactive list. ge must be set before Initialise or any draw call.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion //Using Statements

namespace velbevel
{
    public class ParticleEngine1
    {
        #region Texture and drawing

        Texture2D glow;
        Vector2 halfGlowSize;
        Texture2D bullet;
        Vector2 halfBulletSize;
        /// <summary>
        /// This is a non-uniform scale for the line sprites, multiplied by each particle's
        /// GlowScale in DrawParticleLine.
        /// </summary>
        Vector2 fixScale;

        protected Matrix worldMatrix;
        private GraphicsDevice device;
        private BasicEffect basicEffect;
        ModelCache modelCache;

        #endregion //texture and drawing

        public GameEngine ge;

        #region Particles

        /// <summary>
        /// Together the two lists hold the constructor's 8000 particles. Particles move between
        /// them, but none are added later, so the pool never grows.
        /// </summary>
        private LinkedList<Particle> activeParticles = new LinkedList<Particle>();
        private LinkedList<Particle> inActiveParticles = new LinkedList<Particle>();

        #endregion //particles

        #region vertices

        /// <summary>
        /// The arrays are sized for the whole pool: one vertex per point particle here and two per
        /// line particle in particleLineVertices, so all 8000 particles fit in either array.
        /// </summary>
        VertexPositionColorTexture[] particleVertices = new VertexPositionColorTexture[8000];
        VertexPositionColorTexture[] particleLineVertices = new VertexPositionColorTexture[16000];

        #endregion //vertices

        /// <summary>
        /// Draw adds this to the X position of every point particle on each call.
        /// </summary>
        public float delta = 0;

        #region Random number

        private Random rand = new Random();        

        #endregion //Random number

        public List<Particle> mListParticle = new List<Particle>();
        public List<Particle> mListParticleLine = new List<Particle>();

        #region circle points

        /// <summary>
        /// These are unit-circle directions, one per whole degree, in the XY plane with Z left at
        /// zero. The index is the angle in degrees.
        /// </summary>
        private Vector3[] circPoints = new Vector3[360];

        #endregion //circle points

        #region constructor / initialise

        public ParticleEngine1 (GraphicsDevice device, ModelCache modelCache)
        {
            this.modelCache = modelCache;
            // The pool starts in the active list. AddParticle finds nothing to reuse until a draw
            // pass moves inactive particles across or Reset moves them all.
            for (int i = 0; i < 8000; i++)
            {
                Particle p = new Particle(Vector3.Zero, Vector3.Zero, 0, 0, 0, Color.Black, modelCache, 0);
                LinkedListNode<Particle> n = new LinkedListNode<Particle>(p);
                activeParticles.AddLast(n);
            }

            for (int i = 0; i < 360; i++)
            {
                // This converts degrees to radians: i = 90 gives PI/2, so entry 90 is about (0, 1,
                // 0).
                circPoints[i].X = (float)Math.Cos(i / 180.0f * Math.PI);
                circPoints[i].Y = (float)Math.Sin(i / 180.0f * Math.PI);
            }

            this.device = device;
            this.basicEffect = new BasicEffect(device);
        }
        
        /// <summary>
        /// ge must be assigned before this runs, because the textures are loaded through its
        /// content manager.
        /// </summary>
        public void Initialise()
        {
            glow = ge.Content.Load<Texture2D>("gfx\\blur32");
            bullet = ge.Content.Load<Texture2D>("gfx\\blurBullet");
            // Halving uses integer division, so an odd size rounds down, e.g. 33 gives 16. These
            // values are the sprite origins in DrawParticleLine, so line sprites rotate about
            // their centre.
            halfGlowSize = new Vector2(glow.Width / 2, glow.Height / 2);
            halfBulletSize = new Vector2(bullet.Width / 2, bullet.Height / 2);
            fixScale = new Vector2(0.25f, 0.45f);
        }
        #endregion //initialise

        #region emitters

        public void NewParticleCircle(int num, Vector3 position, Vector3 heading, float Velocity, int tick, Color col)
        {
            // Directions step by 360/num degrees using integer division. With num 7 the step is
            // 51, so the angles run 0 to 306 and leave a wider gap before 360. Any num above 360
            // gives a step of 0, so every particle shares direction 0. A num of 0 or less emits
            // nothing.
            for (int i = 0; i < num; i ++)
                AddParticle(Particle.eParticleType.Point, position, circPoints[(360/num) * i], Velocity, 0, 0, tick, col, false,1f);
        }

        public void NewParticleCircleRandomVelLine(int num, Vector3 position, Vector3 heading, float velMin, float velMax, float length, int tick, Color col, float glowScale)
        {
            for (int i = 0; i < num; i++)
            {
                // Each particle gets a random whole-degree direction, and the sprite rotation is
                // derived from it as -r - 90 degrees; for example, r 0 gives -90.
                int r = rand.Next(360);
                AddParticle(Particle.eParticleType.Line, position,
                            circPoints[r], Utils.RandomFloat(velMin, velMax), -r - 90, 0, tick, col, false,glowScale);
            }
        }

        public void NewParticleCircleRandomVel(int num, Vector3 position, Vector3 heading, float Velocity, int tick, Color col)
        {
            // This uses the same evenly spaced directions as NewParticleCircle, but each speed is
            // drawn uniformly from 0 up to Velocity.
            for (int i = 0; i < num; i++)
                AddParticle(Particle.eParticleType.Point, position, circPoints[(360 / num) * i], ((float)rand.NextDouble() * Velocity), 0, 0, tick, col, false,1);
        }

        public void AddParticle(Particle.eParticleType particleType, Vector3 position, Vector3 heading, float Velocity, float rotation, float length, int tick, Color col, bool sinTick, float glowScale)
        {
            //if a particle is available in the inactive list grab it, otherwise do nowt
            if (inActiveParticles.Count > 0)
            {
                // The particle is taken from the tail of the inactive list. When that list is
                // empty, the request is dropped without any signal.
                LinkedListNode<Particle> pNode = inActiveParticles.Last;
                Particle p = pNode.Value;

                // Callers pass rotation in degrees.
                p.Rotation = MathHelper.ToRadians(rotation);

                // Every field the draw methods read is overwritten here, so nothing they use
                // carries over from the particle's previous use.
                p.pos = position;
                p.heading = heading;
                p.Velocity = Velocity;
                p.Tick = tick;
                p.colour = col;
                p.Active = true;
                p.Length = length;
                p.sinTick = sinTick;
                p.Scale = 1;
                p.ParticleType = particleType;

                inActiveParticles.RemoveLast();

                activeParticles.AddLast(p);

                // tickSin spreads one full sine period over the lifetime, e.g. tick 60 gives about
                // 0.105 radians per tick. A zero or negative tick falls back to 1.
                p.maxTick = tick;
                if (p.maxTick > 0)
                    p.tickSin = MathHelper.TwoPi / p.maxTick;
                else
                    p.tickSin = 1;

                // This is the per-call shrink step for point particles: tick 20 gives 0.05, which
                // takes Scale from 1 to 0 over 20 Draw calls.
                if (tick > 0)
                    p.ActiveTicks = 1f / tick;
                else
                    p.ActiveTicks = 1;

                p.GlowScale = glowScale;
                
            }
            
        }

        #endregion //emitters

        #region Draw

        public void DrawParticleLine(Matrix viewMatrix, Matrix projectionMatrix)
        {
            // Sprites blend additively, and all are drawn at layer depth 0.
            ge.Sprites.Begin(SpriteSortMode.FrontToBack, BlendState.Additive);
            int vertexCount = 0;

            Particle p;
            LinkedListNode<Particle> node = this.activeParticles.First;

            while (node != null)
            {
                p = node.Value;
                if (p.Active)
                {
                    // Only line particles are updated here. Point particles advance only when Draw
                    // runs.
                    if (p.ParticleType == Particle.eParticleType.Line)
                    {
                        //move the particles
                        p.Update();

                        //particisize..
                        particleLineVertices[vertexCount].Position = p.pos;
                        particleLineVertices[vertexCount].Color = p.colour;

                        ++vertexCount;

                        // The tail vertex sits Length units back along the heading.
                        particleLineVertices[vertexCount].Position = (p.pos - (p.heading * p.Length));
                        particleLineVertices[vertexCount].Color = p.colour;

                        ++vertexCount;

                        // The world position is projected with the engine camera, and only the
                        // screen X and Y are kept.
                        Vector3 projPoint = ge.Device.Viewport.Project(p.pos, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);
                        Vector2 screenPos = Vector2.Zero;
                        screenPos.X = projPoint.X;
                        screenPos.Y = projPoint.Y;

                        // Both sprites are centred on the particle through their half-size origins
                        // and share its rotation and scale.
                        ge.Sprites.Draw(glow, screenPos, null, p.colour, p.Rotation, halfGlowSize, fixScale * p.GlowScale, SpriteEffects.None, 0);
                        ge.Sprites.Draw(bullet, screenPos, null, p.colour, p.Rotation, halfBulletSize, fixScale * p.GlowScale, SpriteEffects.None, 0);
                    }

                    node = node.Next;
                }
                else
                {
                    // Next must be read before Remove detaches the node. The same node object is
                    // then appended to the inactive list.
                    LinkedListNode<Particle> nextNode = node.Next;
                    this.activeParticles.Remove(node);
                    this.inActiveParticles.AddLast(node);
                    node = nextNode;
                }
            }
            ge.Sprites.End();
        }

        public void Draw(Vector3 position, Matrix viewMatrix, Matrix projectionMatrix)
        {
            ge.Sprites.Begin(SpriteSortMode.FrontToBack, BlendState.Additive);
            int vertexCount = 0;

            Particle p;
            LinkedListNode<Particle> node = this.activeParticles.First;

            while (node != null)
            {
                p = node.Value;
                if (p.Active)
                {
                    if (p.ParticleType == Particle.eParticleType.Point)
                    {
                        //move the particles
                        p.Update();
                        p.pos.X += delta;

                        particleVertices[vertexCount].Position = p.pos;

                        // RGB fades by 5% per call while alpha is left untouched. The byte cast
                        // truncates, so 200 becomes 190 and then 180.
                        p.colour.R = (byte)(p.colour.R * 0.95f);
                        p.colour.G = (byte)(p.colour.G * 0.95f);
                        p.colour.B = (byte)(p.colour.B * 0.95f);
                        particleVertices[vertexCount].Color = p.colour;

                        ++vertexCount;

                        p.Scale -= p.ActiveTicks;
                        // The clamp keeps the drawn size from going negative.
                        if (p.Scale < 0)
                            p.Scale = 0;


                        Vector3 projPoint = ge.Device.Viewport.Project(p.pos, ge.Camera.Projection, ge.Camera.View, Matrix.Identity);
                        Vector2 screenPos = Vector2.Zero;
                        screenPos.X = projPoint.X;
                        screenPos.Y = projPoint.Y;

                        float scale = p.Scale * 3;

                        // With a zero origin, the top-left corner is moved back by half the drawn
                        // size to centre the glow. For example, Scale 0.5 and GlowScale 1 give a
                        // factor of 1.5, so a 20-pixel-wide texture shifts 15 pixels.
                        screenPos.X = (screenPos.X - (glow.Width * scale * p.GlowScale / 2));
                        screenPos.Y = (screenPos.Y - (glow.Height * scale * p.GlowScale / 2));


                        ge.Sprites.Draw(glow, screenPos, null, p.colour, 0, Vector2.Zero, scale * p.GlowScale, SpriteEffects.None, 0);
                    }
                    node = node.Next;
                }
                else
                {
                    LinkedListNode<Particle> nextNode = node.Next;
                    this.activeParticles.Remove(node);
                    this.inActiveParticles.AddLast(node);
                    node = nextNode;
                }
            }

            ge.Sprites.End();
        }

        #endregion //Draw

        /// <summary>
        /// Every particle is returned to the pool without changing its Active flag, and AddParticle
        /// sets all drawn state again on reuse. Calling this straight after construction makes the
        /// whole pool available.
        /// </summary>
        public void Reset()
        {
            LinkedListNode<Particle> node = this.activeParticles.First;

            while (node != null)
            {
                LinkedListNode<Particle> nextNode = node.Next;
                this.activeParticles.Remove(node);
                this.inActiveParticles.AddLast(node);
                node = nextNode;
            }
        }
    }
}
