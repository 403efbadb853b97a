/*
 * Holds one particle's state; each Update moves it by heading × Velocity, fades glow and alpha,
 * and deactivates it once its tick count runs out.
 */
using Microsoft.Xna.Framework;


namespace velbevel
{
    public class Particle
    {
        GameEngine ge;
        ModelCache modelCache;

        public enum eParticleType { Point, Line };

        public float ActiveTicks;
        public float Scale = 1.0f;
        public Vector3 pos = Vector3.Zero;
        public Vector3 heading = Vector3.Zero;
        public float Rotation;
        public bool Active = false;
        public bool sinTick = false;
        public int maxTick = 0;
        public float tickSin = 0.0f;
        public eParticleType ParticleType = eParticleType.Point;
        public float Length = 0.0f;
        public float Velocity = 0.0f;
        public int Tick = 0;
        public Color colour;
        public float GlowScale = 1.0f;



        public Particle(Vector3 position, Vector3 heading, float Velocity, float rotation, int tick, Color col, ModelCache modelCache, float glowScale)
        {
            GlowScale = glowScale;
            Rotation = rotation;
            Length = 1.0f;
            pos = position;
            this.heading = heading;
            this.Velocity = Velocity;
            Tick = tick;
            // maxTick keeps the starting lifetime while Tick counts down.
            maxTick = tick;
            colour = col;
            Active = true;
            this.modelCache = modelCache;
        }

        public void Update()
        {            
            GlowScale -= 0.02f;
            if (GlowScale < 0.0f)
                GlowScale = 0.0f;            

            // Color.A is a byte, so the check stops wrapping; from 255, alpha reaches 0 on the
            // 64th update.
            if (colour.A >= 4)
                colour.A -= 4;
            else
                colour.A = 0;


          
                pos += heading * Velocity;

                if (Velocity < 0.01f)
                    Velocity = 0.01f;
          

            Tick--;

            // A particle created with tick 10 stays active through 11 updates.
            if (Tick < 0)
            {
                Active = false;
            }
        }
    }
}
