/*
 * A level item carrying an integer Value. It draws nothing, and its Update only switches it off
 * the first time it runs while active, without reading Value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class SetMassLimit : Blob3D
    {
        public int Value;

        public override void Draw()
        {
            // no visual
        }

        
        public override void Update()
        {
            if (Active)
            {
                Active = false;
            }
        }
    }
}
