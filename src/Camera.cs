using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velbevel
{
    public class Camera
    {
        GraphicsDevice device;

        public Matrix View;
        public Matrix Projection;
        public Matrix World;

        Vector3 nearsource = new Vector3(0, 0, 0);
        Vector3 farsource = new Vector3(0, 0, 0);
        Vector3 direction = new Vector3(0, 0, 0);

        public Vector3 FarPoint = new Vector3(0, 0, 0);
        public Vector3 NearPoint = new Vector3(0, 0, 0);
        public Ray pickRay = new Ray();

        public Vector3 Position = new Vector3(0.0f, 0.0f, 40.0f);
        public Vector3 Target = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 UpVector = new Vector3(0.0f, 1.0f, 0.0f);

        public Camera(GraphicsDeviceManager graphics)
        {
            device = graphics.GraphicsDevice;

            float fieldOfView = MathHelper.PiOver4;
            // The aspect ratio is read once at construction, so the projection becomes stale if
            // the viewport is resized later.
            float aspectRatio = graphics.GraphicsDevice.Viewport.AspectRatio;
            float nearClipPlane = 0.5f;
            float farClipPlane = 1000.0f;

            Projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearClipPlane, farClipPlane);
        }


        public void Reset()
        {
            // Reset puts Target at Position, and CreateLookAt with equal eye and target has no
            // direction, so Position or Target must be changed before the next Update.
            Position = Vector3.Zero;
            Target = Position;
            View = Matrix.CreateLookAt(Position, Target, UpVector);
        }

        /// <summary>
        /// Rebuilds View every frame, then turns the cursor into a world-space pick ray. The mouse
        /// coordinates are in viewport pixels.
        /// </summary>
        public void Update(float mouseX, float mouseY)
        {

            View = Matrix.CreateLookAt(Position, Target, UpVector);

            // Create 2 positions in screenspace using the cursor position. 0 is as
            // close as possible to the camera, 1 is as far away as possible.
            nearsource.X = mouseX;
            nearsource.Y = mouseY;
            nearsource.Z = 0f;

            farsource.X = mouseX;
            farsource.Y = mouseY;
            farsource.Z = 1f;

            // Identity times identity is identity; Unproject only needs a world matrix here, not a
            // transform.
            World = Matrix.Multiply(Matrix.Identity, Matrix.Identity);

            // Use Viewport.Unproject to tell what those two screen space positions
            // would be in world space.  We'll need the projection matrix and view
            // matrix, which we have saved as member variables.  We also need a world
            // matrix, which can just be identity.
            NearPoint = device.Viewport.Unproject(nearsource, Projection, View, World);

            FarPoint = device.Viewport.Unproject(farsource, Projection, View, World);
            // If the two unprojected points coincide, Normalize produces NaN and the pick ray is
            // unusable.
            direction = FarPoint - NearPoint;
            direction.Normalize();
            pickRay = new Ray(NearPoint, direction);
        }
    }
}
