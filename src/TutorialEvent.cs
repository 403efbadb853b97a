/*
 * Defines a Blob3D whose Draw override is empty, so its instances are never rendered.
 */
using Microsoft.Xna.Framework;

namespace velbevel
{
    public class TutorialEvent : Blob3D
    {
        public override void Draw()
        {
        }
    }
}
