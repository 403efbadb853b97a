/*
 * Draws a flat rectangular frame of a given thickness around a centred rectangle in the z = 0
 * plane, using a BasicEffect with the camera's view and projection. The constructor stores
 * half-extents, the centre and the colour. Draw applies the effect once, then draws each of the
 * four bars as two triangles. Each triangle is written into a shared three-vertex array through
 * SetVertex and drawn immediately.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using velbevel;


namespace XNASkeleton.LevelParts
{
    public class RectBorder
    {
        private GameEngine ge;
        private BasicEffect effect;
        private VertexPositionColor[] vertex;
        private float width;
        private float height;
        /// <summary>
        /// This 0.25 default is always replaced by the constructor argument.
        /// </summary>
        private float thickness = 0.25f;
        public float X;
        /// <summary>
        /// Centre of the frame. It is read on every SetVertex call, so changing X or Y between
        /// draws moves the frame without rebuilding anything.
        /// </summary>
        public float Y;
        private Color color;

        public RectBorder(GameEngine ge, float width, float height, float x, float y, float thickness, Color color)
        {
            this.ge = ge;
            effect = new BasicEffect(ge.Device);
            // From here on, width and height hold half-extents. A 10 by 6 rectangle gives 5 and 3,
            // so the inner edges lie at x = ±5 and y = ±3 around the centre.
            this.width = width / 2;
            this.height = height / 2;
            X = x;
            Y = y;
            this.thickness = thickness;

            // These starting positions are overwritten by SetVertex before any triangle is drawn;
            // only the array length of three matters.
            vertex = new VertexPositionColor[3];
            vertex[0].Position = new Vector3(0, 0, 0);
            vertex[0].Color = color;
            vertex[1].Position = new Vector3(0, 1, 0);
            vertex[1].Color = color;
            vertex[2].Position = new Vector3(1, 0, 0);
            vertex[2].Color = color;
            this.color = color;
        }

        /// <summary>
        /// Writes one triangle into the shared array, offsetting x and y by the centre and using z
        /// as given. Each call replaces the previous triangle, so that triangle must be drawn
        /// before the next SetVertex.
        /// </summary>
        private void SetVertex(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3, Color colour)
        {
            vertex[0].Position.X = x1 + X;
            vertex[0].Position.Y = y1 + Y;
            vertex[0].Position.Z = z1;
            vertex[0].Color = colour;

            vertex[1].Position.X = x2 + X;
            vertex[1].Position.Y = y2 + Y;
            vertex[1].Position.Z = z2;
            vertex[1].Color = colour;

            vertex[2].Position.X = x3 + X;
            vertex[2].Position.Y = y3 + Y;
            vertex[2].Position.Z = z3;
            vertex[2].Color = colour;
        }

        public void Draw()
        {
            effect.View = ge.Camera.View;
            effect.Projection = ge.Camera.Projection;
            // A white diffuse colour with vertex colour on and lighting off leaves the border
            // colour unchanged.
            effect.DiffuseColor = Color.White.ToVector3();
            effect.VertexColorEnabled = true;
            effect.LightingEnabled = false;

            // World is never set, so it keeps the BasicEffect default of identity; the frame's
            // placement comes only from the X and Y offsets.
            effect.CurrentTechnique.Passes[0].Apply();
            // left border top triangle
            SetVertex(-width, -height, 0,
                -width - thickness, -height, 0,
                -width - thickness, height, 0, color);
            // With half-extents 5 and 3 and thickness 0.25, the left bar spans x from −5.25 to −5
            // and y from −3 to 3, split into two triangles along a diagonal.
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // left border bottom triangle
            SetVertex(-width, -height, 0,
                -width - thickness, height, 0,
                -width, height, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // right border top triangle
            SetVertex(width, height, 0,
                width + thickness, height, 0,
                width + thickness, -height, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // right border bottom triangle
            SetVertex(width, height, 0,
                width + thickness, -height, 0,
                width, -height, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // bottom border left triangle
            SetVertex(-width - thickness, -height, 0,
                width + thickness, -height, 0,
                width + thickness, -height - thickness, 0, color);
            // The top and bottom bars run from −width − thickness to width + thickness, so in the
            // example they span x from −5.25 to 5.25. They also fill the four corner squares that
            // the side bars leave open.
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // bottom border right triangle
            SetVertex(-width - thickness, -height, 0,
                width + thickness, -height - thickness, 0,
                -width - thickness, -height - thickness, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // top border left triangle
            SetVertex(-width - thickness, height + thickness, 0,
                width + thickness, height + thickness, 0,
                width + thickness, height, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
            // top border right triangle
            SetVertex(-width - thickness, height + thickness, 0,
                width + thickness, height, 0,
                -width - thickness, height, 0, color);
            ge.Device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertex, 0, 1);
        }
    }
}
