/*
 * Keeps one loaded Blob3D per string key so that models are loaded once and later drawn or changed
 * by name. AddModel wraps ge in a new Blob3D, loads it from ge.Content and stores it. DrawModel
 * looks the key up, writes the position and any scale, colour or rotation onto that shared
 * instance, then draws it. A key always maps to the same object, so values set by one call carry
 * into later calls that do not set them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace velbevel
{
    public class ModelCache
    {
        /// <summary>
        /// Public so it can be assigned after construction. AddModel reads ge.Content and passes ge
        /// to each Blob3D, so ge must be non-null before the first AddModel.
        /// </summary>
        public GameEngine ge;

        public Dictionary<string, Blob3D> Models = new Dictionary<string, Blob3D>();

        public ModelCache(GameEngine ge)
        {
            this.ge = ge;
        }

        // 'Models' holds all the models we use, keyed by name
        // I.e. when doing drawing i.e. ge.ModelCache.DrawModel

        // add a model to our list we use i.e. modelCache.AddModel("path")
        public void AddModel(string modelName)
        {
            Blob3D model = new Blob3D(ge);
            model.Load(ge.Content, modelName);
            Models.Add(modelName, model);
        }

        // add a model to our list we use i.e. modelCache.AddModel("name", "path", rect)
        public void AddModel(string modelName, string modelFileName, Rectangle rect)
        {
            Blob3D model = new Blob3D(ge);
            model.Load(ge.Content, modelFileName);
            model.Dimensions = rect;
            Models.Add(modelName, model);
        }

        // draw a model i.e. ge.ModelCache.DrawModel("name",Position)
        // position the model
        public void DrawModel(string modelName, Vector3 position)
        {
            Blob3D model;
            // An unknown name leaves model null, so the next line throws NullReferenceException.
            // Only the five-argument overload checks the lookup and throws its own message.
            Models.TryGetValue(modelName, out model);
            model.Position = position;
            model.Draw();
        }

        public void DrawModel(string modelName, Vector3 position, float scale)
        {
            Blob3D model;
            Models.TryGetValue(modelName, out model);
            model.Position = position;
            model.Draw(scale);
        }

        public void DrawModel(string modelName, Vector3 position, float scale, Vector3 colour)
        {
            Blob3D model;
            Models.TryGetValue(modelName, out model);
            // diffuseColor stays on the shared instance, so a later overload that passes no colour
            // draws with this one.
            model.diffuseColor = colour;
            model.Position = position;
            model.Draw(scale);
        }

        public void DrawModel(string modelName, Vector3 position, float scale, Vector3 rotation, Vector3 colour)
        {
            Blob3D model = null;
            if (Models.TryGetValue(modelName, out model))
            {
                model.diffuseColor = colour;
                model.Rotation = rotation;
                model.Position = position;
                model.Draw(scale, rotation);
            }
            else
            {
                throw new Exception("Trying to draw model not in cache");
            }
        }
        // this redefines the dimensions of a model, need for 2D stuff like buttons
        public void SetModelDimensions(string modelName, Rectangle rect)
        {
            Blob3D model;
            Models.TryGetValue(modelName, out model);
            model.Dimensions = rect;
            model.Update();
        }
        public void SetModelPosition(string modelName, Vector3 position)
        {
            Blob3D model;
            Models.TryGetValue(modelName, out model);
            model.Position = position;
            model.Update();
        }

        public Blob3D GetModel(string modelName)
        {
            // Returns the shared instance itself, or null when the name is absent, because
            // TryGetValue sets the out value to its default on a miss.
            Blob3D model;
            Models.TryGetValue(modelName, out model);
            return model;
        }
    }
}
