/*
 * Tests whether a rectangle turned about a pivot overlaps an axis-aligned rectangle, using the
 * separating axis method. Intersects takes the turned corners from GetCorners and the other
 * rectangle's corners directly. It projects both sets with Project onto four axes, and a gap on
 * any one axis means there is no overlap.
 */
using System;
using Microsoft.Xna.Framework;

namespace Sweet33
{
    static class RotatedRectangleCollisions
    {
        /// <summary>
        /// A rectangle turned by Rotation radians about Origin, a point relative to its top-left corner.
        /// </summary>
        public class RotatedRectangle
        {
            /// <summary>
            /// Unturned bounds; GetCorners turns them about the pivot each time they are needed.
            /// </summary>
            public Rectangle CollisionRectangle;
            public float Rotation;
            public Vector2 Origin;

            public RotatedRectangle(Rectangle newRectangle, float newRotation, Vector2 newOrigin)
            {
                CollisionRectangle = newRectangle;
                Rotation = newRotation;
                Origin = newOrigin;
            }

            /// <summary>
            /// Separating axis test of the turned rectangle against an axis-aligned one.
            /// </summary>
            public bool Intersects(Rectangle rectangle)
            {
                Vector2[] corners = GetCorners();
                Vector2[] others = { new Vector2(rectangle.Left, rectangle.Top), new Vector2(rectangle.Right, rectangle.Top),
                    new Vector2(rectangle.Right, rectangle.Bottom), new Vector2(rectangle.Left, rectangle.Bottom) };
                // Two edge directions of the turned rectangle plus the x and y axes, which are the
                // edge directions of the axis-aligned one; these four are enough for two
                // rectangles. The axes are not normalised, which scales both projections alike and
                // leaves the gap test unchanged. A zero-width or zero-height rectangle gives a
                // zero axis on which every point projects to 0, so it never intersects.
                Vector2[] axes = { corners[1] - corners[0], corners[3] - corners[0], Vector2.UnitX, Vector2.UnitY };

                foreach (Vector2 axis in axes)
                {
                    float minA, maxA, minB, maxB;
                    Project(corners, axis, out minA, out maxA);
                    Project(others, axis, out minB, out maxB);
                    // Using <= means rectangles that only touch along an edge do not count as
                    // intersecting.
                    if (maxA <= minB || maxB <= minA)
                        return false;
                }
                return true;
            }

            private Vector2[] GetCorners()
            {
                // Origin is relative to the top-left corner, so the pivot is that corner plus
                // Origin.
                Vector2 pivot = new Vector2(CollisionRectangle.X, CollisionRectangle.Y) + Origin;
                Vector2[] corners = { new Vector2(CollisionRectangle.Left, CollisionRectangle.Top), new Vector2(CollisionRectangle.Right, CollisionRectangle.Top),
                    new Vector2(CollisionRectangle.Right, CollisionRectangle.Bottom), new Vector2(CollisionRectangle.Left, CollisionRectangle.Bottom) };
                Matrix turn = Matrix.CreateRotationZ(Rotation);
                // Each corner is shifted to be relative to the pivot, turned, and shifted back.
                // Example: a 10 by 2 rectangle at (0, 0) with Origin (0, 0) and Rotation π/2 maps
                // (x, y) to (−y, x), giving corners (0, 0), (0, 10), (−2, 10) and (−2, 0).
                for (int i = 0; i < corners.Length; i++)
                    corners[i] = pivot + Vector2.Transform(corners[i] - pivot, turn);
                return corners;
            }

            private static void Project(Vector2[] points, Vector2 axis, out float min, out float max)
            {
                min = float.MaxValue;
                max = float.MinValue;
                foreach (Vector2 point in points)
                {
                    // The dot product places each point along the axis; min and max bound the
                    // shape's extent there.
                    float d = Vector2.Dot(point, axis);
                    min = Math.Min(min, d);
                    max = Math.Max(max, d);
                }
            }
        }
    }
}
