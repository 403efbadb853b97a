using Microsoft.Xna.Framework;

namespace velbevel
{
    /// <summary>
    /// A few short-lived white points at random spots of the playfield, added on each Draw.
    /// </summary>
    public class BackgroundSparkles
    {
        private const int SPARKLES_PER_DRAW = 2;

        private GameEngine ge;

        public BackgroundSparkles(GameEngine ge)
        {
            this.ge = ge;
        }

        public void Draw()
        {
            for (int i = 0; i < SPARKLES_PER_DRAW; i++)
            {
                Vector3 pos = Utils.RandomVector3XYZ(consts.PF_LEFT, consts.PF_RIGHT, consts.PF_BOTTOM, consts.PF_TOP, 0, 0);
                ge.Particles.AddParticle(Particle.eParticleType.Point, pos, Vector3.Zero, 0, 0, 0,
                    Utils.RandomInt(20, 40), Color.White, false, Utils.RandomFloat(0.2f, 0.5f));
            }
        }
    }
}
