// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (the Xbox LIVE guide and sign-in),
// which MonoGame does not have. It is a plain stand-in: the component does nothing and the
// guide is never shown.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsVisible
        {
            get { return false; }
        }
    }
}
