/*
 * Draws a radar overlay as small squares: each active, radar-visible Geometron in its radar
 * colour, then the space guard in white so it lands on top. GetScreenPosition maps world X and Y
 * linearly to pixels around the display centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velbevel
{
    public class Radar
    {
        GameEngine ge;

        Texture2D flatSquare;

        float screenWidth;
        float screenHeight;

        Blob3D spaceGuard;

        public Radar(GameEngine ge, Blob3D spaceGuard)
        {
            this.ge = ge;
            this.spaceGuard = spaceGuard;
            flatSquare = this.ge.Content.Load<Texture2D>("gfx\\square");
            // Half the display size, divided as integers before conversion; for example, a width
            // of 1920 gives 960.
            screenWidth = this.ge.Device.Adapter.CurrentDisplayMode.Width / 2;
            screenHeight = this.ge.Device.Adapter.CurrentDisplayMode.Height/2;
        }

        public void Draw()
        {
            this.ge.Sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            Vector2 pos;
            // draw all the targets first are little green blips.
            for (int i = 0; i < ge.CurrentLevel.LevelItems.Count; i++)
            {
                Blob3D ele = ge.GameLevels.CurrentLevel.LevelItems[i];

                if (ele.Active && ele is Geometron)
                {
                    if ((ele as Geometron).IsRadarVisible)
                    {
                        pos = GetScreenPosition(ele);

                        this.ge.Sprites.Draw(flatSquare, pos, null, (ele as Geometron).RadarColour, 0f,
                             Vector2.Zero, 0.1f, SpriteEffects.None, 0f);
                    }
                }
            }

            // draw the space guard in his rightfully place
            pos = GetScreenPosition(spaceGuard);

            this.ge.Sprites.Draw(flatSquare, pos, null, Color.White, 0f,
                 Vector2.Zero, 0.1f, SpriteEffects.None, 0f);

            this.ge.Sprites.End();
        }

        private Vector2 GetScreenPosition(Blob3D blob)
        {
            Vector2 posA;
            posA.X = blob.Position.X * 2.9f + this.screenWidth;
            // Y is flipped, scaled by 2, and offset 0.156 of the half height from the top. With a
            // 1080-pixel display, screenHeight is 540, so world Y 0 maps to 84.24 px and Y 10 to
            // 64.24 px; X 10 on a 1920 display maps to 989.
            posA.Y = -blob.Position.Y * 2f + this.screenHeight - (screenHeight * 0.844f);
            return posA;
        }
    }
}
