/*
 * Holds a part's position, rotation, script fields and an optional model. Load fetches the model
 * through the ContentManager and stores each bone's absolute transform. Draw combines those
 * transforms with a world matrix built from scale, rotation and Position, and takes view and
 * projection from the engine's camera. Update, the parameterless Draw, CollideRectF and
 * HitByBullet are virtual. Their base versions do nothing, draw at scale 1, report no collision
 * and return 0, so subclasses supply the behaviour.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    /// <summary>
    /// Every level part, and the holder of a loaded model for ModelCache and the title cursor.
    /// </summary>
    public class Blob3D
    {
        public GameEngine ge;

        public Vector3 Position = Vector3.Zero;
        /// <summary>
        /// Rotation about each axis, in radians.
        /// </summary>
        public Vector3 Rotation = Vector3.Zero;
        public float Velocity = 0;
        public Vector3 diffuseColor = Vector3.One;
        public Rectangle Dimensions;

        public string Name = string.Empty;
        public string Text = string.Empty;
        public string Mode = string.Empty;

        /// <summary>
        /// The level tick on which a script switches this part on.
        /// </summary>
        public int Tick = 0;
        /// <summary>
        /// Parts that leave the level set Active false and OkToRemove true together, as
        /// GeometronBullet and Humanoid do.
        /// </summary>
        public bool Active = false;
        public bool OkToRemove = false;
        public int TicksBeforeRebirth = 0;

        /// <summary>
        /// Geometron steers toward WayPoints[0] and GeometronBullet aims at it; AddWaypoint appends
        /// to the end.
        /// </summary>
        public List<Vector3> WayPoints = new List<Vector3>();

        public LevelPartDelegate Destroyed;

        protected StringDelegate click;
        public StringDelegate Click
        {
            get { return click; }
            set { click = value; }
        }

        private Model model;
        private Matrix[] transforms;

        /// <summary>
        /// Leaves ge null, and Draw reads ge.Camera, so a part built this way can be drawn only
        /// while no model is loaded.
        /// </summary>
        public Blob3D()
        {
        }

        public Blob3D(GameEngine ge)
        {
            this.ge = ge;
        }

        public void AddWaypoint(Vector3 wayPoint)
        {
            WayPoints.Add(wayPoint);
        }

        public void Load(ContentManager content, string modelName)
        {
            model = content.Load<Model>(modelName);
            transforms = new Matrix[model.Bones.Count];
            // One matrix per bone, looked up in Draw by mesh.ParentBone.Index.
            model.CopyAbsoluteBoneTransformsTo(transforms);
        }

        public virtual void Update()
        {
        }

        public virtual void Draw()
        {
            Draw(1.0f);
        }

        public void Draw(float scale)
        {
            Draw(scale, Rotation);
        }

        public void Draw(float scale, Vector3 rotation)
        {
            if (model == null)
                return;

            // Scale comes first, then the rotations about X, Y and Z, then the translation, so the
            // model turns about its own origin before it moves. For example, scale 2 with Position
            // (3,0,0) takes a vertex at (1,0,0) to (2,0,0) and then to (5,0,0).
            Matrix world = Matrix.CreateScale(scale)
                * Matrix.CreateRotationX(rotation.X)
                * Matrix.CreateRotationY(rotation.Y)
                * Matrix.CreateRotationZ(rotation.Z)
                * Matrix.CreateTranslation(Position);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.DiffuseColor = diffuseColor;
                    effect.World = transforms[mesh.ParentBone.Index] * world;
                    effect.View = ge.Camera.View;
                    effect.Projection = ge.Camera.Projection;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// The base version leaves shield unchanged.
        /// </summary>
        public virtual bool CollideRectF(Vector3 aPos, float aWidth, float aHeight, ref int shield)
        {
            return false;
        }

        public virtual int HitByBullet(Blob3D bullet, int angle)
        {
            return 0;
        }
    }
}
