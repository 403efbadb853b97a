/*
 * Holds a level's name, number and LevelItems, the list that Radar and CommandAction read and
 * Baiter appends bullets to.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace velbevel
{
    public class Level
    {
        public List<Blob3D> LevelItems = new List<Blob3D>();

        public string Name;

        public int Number;
    }
}
