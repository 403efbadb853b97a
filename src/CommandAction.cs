/*
 * A level item that acts on its first active update, then deactivates so it acts only once. It
 * retargets every level item whose Name matches its own Name pattern and copies its Velocity to
 * each. With "setdest" the matches head to this item's Position; with "setdestr" each is offset by
 * Position from where it currently is.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class CommandAction : Blob3D
    {
        public Level Level;

        public string Action;

        public override void Draw()
        {
            // no visual
        }

        /// <summary>
        /// A trailing '*' makes Name a prefix pattern: "gate*" matches "gate1" and "gate", and a
        /// lone "*" matches any name. An empty Name matches nothing; otherwise names must match
        /// exactly.
        /// </summary>
        private bool PartMatch(string partName)
        {
            if (Name.Length > 0)
            {

                if (Name[Name.Length - 1] == '*')
                {
                    if (Name.Length == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return partName.StartsWith(Name.Substring(0, Name.Length - 1));
                    }
                }
                else
                {
                    return Name == partName;
                }
            }
            else
            {
                return false;
            }
        }


        public override void Update()
        {
            if (Active)
            {
                // An Action other than these two cases leaves the item active and does nothing on
                // each update.
                switch (Action)
                {
                    case "setdestr":
                        foreach (Blob3D bl in Level.LevelItems)
                        {
                            if (PartMatch(bl.Name))
                            {
                                bl.WayPoints.Clear();
                                bl.AddWaypoint(bl.Position + this.Position);
                                bl.Velocity = this.Velocity;
                            }
                        }
                        Active = false;
                        break;
                    case "setdest":
                        foreach (Blob3D bl in Level.LevelItems)
                        {
                            if (PartMatch(bl.Name))
                            {
                                bl.WayPoints.Clear();
                                bl.AddWaypoint(this.Position);
                                bl.Velocity = this.Velocity;
                            }
                        }
                        Active = false;
                        break;
                }
            }
        }

        
    }
}
