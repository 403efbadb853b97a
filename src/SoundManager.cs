using Microsoft.Xna.Framework.Content;

namespace velbevel
{
    /// <summary>
    /// Main builds it with the content manager; nothing in the game plays sound.
    /// </summary>
    public class SoundManager
    {
        public SoundManager(ContentManager content)
        {
        }
    }
}
