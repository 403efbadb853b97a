using System;
using Microsoft.Xna.Framework;

namespace velbevel
{
    /// <summary>
    /// Shared maths and random helpers. Headings are whole degrees 0 to 359 that index Dir360.
    /// </summary>
    public static class Utils
    {
        public const float RADIANS_PER_DEGREE = (float)(Math.PI / 180.0);

        /// <summary>
        /// Unit vector of each whole degree in the XY plane; Z stays 0.
        /// </summary>
        public static Vector3[] Dir360 = new Vector3[360];

        /// <summary>
        /// Holds the one System.Random that every helper draws from.
        /// </summary>
        public class random
        {
            public static random inst = new random();
            public Random rand = new Random();
        }

        public static void Initialise()
        {
            for (int i = 0; i < 360; i++)
            {
                Dir360[i].X = (float)Math.Cos(i / 180.0f * Math.PI);
                Dir360[i].Y = (float)Math.Sin(i / 180.0f * Math.PI);
                Dir360[i].Z = 0;
            }
        }

        /// <summary>
        /// A random whole number from min to max, both included.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return random.inst.rand.Next(min, max + 1);
        }

        public static float RandomFloat(float min, float max)
        {
            return min + (float)random.inst.rand.NextDouble() * (max - min);
        }

        public static Vector3 RandomVector3XYZ(float xmin, float xmax, float ymin, float ymax, float zmin, float zmax)
        {
            return new Vector3(RandomFloat(xmin, xmax), RandomFloat(ymin, ymax), RandomFloat(zmin, zmax));
        }

        /// <summary>
        /// The heading plus a random offset from min to max, wrapped into 0 to 359.
        /// </summary>
        public static int RandomHeading360(int heading, int min, int max)
        {
            int h = (heading + RandomInt(min, max)) % 360;
            if (h < 0)
                h += 360;
            return h;
        }

        /// <summary>
        /// The direction from one point to another in the measure of Rotation.Z:
        /// -PI/2 + heading * PI/180, with the heading in 0 to 360 degrees.
        /// </summary>
        public static float VectorToAngle(Vector3 from, Vector3 to)
        {
            double angle = Math.Atan2(to.Y - from.Y, to.X - from.X);
            if (angle < 0)
                angle += 2 * Math.PI;
            return (float)(angle - Math.PI / 2);
        }

        public static bool CollideSQRT(float radius1, Vector3 pos1, float radius2, Vector3 pos2)
        {
            return Vector3.Distance(pos1, pos2) < radius1 + radius2;
        }

        /// <summary>
        /// Moves value by step and turns step round at either bound.
        /// </summary>
        public static void Bounce(ref float value, ref float step, float min, float max)
        {
            value += step;
            if (value > max)
            {
                value = max;
                step = -step;
            }
            else if (value < min)
            {
                value = min;
                step = -step;
            }
        }
    }
}
