using System.Collections.Generic;
using UnityEngine;

namespace BuyerHighlight
{
    // Turns the outline of a shape into the rectangles that draw its band: one rectangle per segment of each contour,
    // lengthened or shortened at each end depending on whether the turn there is convex.
    internal static class ContourGeometry
    {
        // The band runs from 'innerDepth' to 'outerDepth' inside the outline, so bands nest inward one after another.
        public static void AddBandRects(ShapeOutline outline, int cellSize, int innerDepth, int outerDepth, List<Rect> result)
        {
            foreach (Contour contour in outline.Contours)
            {
                List<ContourSegment> segments = contour.Segments;
                int count = segments.Count;
                for (int i = 0; i < count; i++)
                {
                    // Neighbours wrap around, so each contour is closed. A one-segment contour is
                    // its own neighbour, which is never a convex turn.
                    ContourSegment incoming = segments[(i - 1 + count) % count];
                    ContourSegment current = segments[i];
                    ContourSegment outgoing = segments[(i + 1) % count];

                    // Example with cellSize 16, innerDepth 2, outerDepth 1 and a 3-cell segment:
                    // convex at both ends gives [1, 46], at neither end [-2, 49].
                    float from = IsConvexTurn(incoming.Direction, current.Direction) ? outerDepth : -innerDepth;
                    float to = current.Length * cellSize + (IsConvexTurn(current.Direction, outgoing.Direction) ? -innerDepth : outerDepth);
                    result.Add(SegmentRect(current, cellSize, from, to, innerDepth, outerDepth));
                }
            }
        }

        // [from, to] is measured along the segment's direction from its start cell, in pixels. Across it, the rectangle
        // spans from 'innerDepth' to 'outerDepth' inside the outline.
        public static Rect SegmentRect(ContourSegment segment, int cellSize, float from, float to, int innerDepth, int outerDepth)
        {
            Vector2 direction = segment.Direction;
            Vector2 inside = new Vector2(-direction.y, direction.x);
            // Segment start is in cells; everything after is in pixels.
            Vector2 origin = (Vector2)segment.Start * cellSize;

            Vector2 p1 = origin + direction * from;
            Vector2 p2 = origin + direction * to;
            Vector2 i1 = inside * innerDepth;
            Vector2 o1 = inside * outerDepth;

            // The bounding box of all four points covers the strip whichever of the four axis
            // directions the segment runs, and whatever the signs of 'from' and 'to'.
            Vector2 min = Vector2.Min(Vector2.Min(p1 + i1, p2 + i1), Vector2.Min(p1 + o1, p2 + o1));
            Vector2 max = Vector2.Max(Vector2.Max(p1 + i1, p2 + i1), Vector2.Max(p1 + o1, p2 + o1));
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        private static bool IsConvexTurn(Vector2Int incoming, Vector2Int outgoing)
        {
            // Z of the cross product. Incoming (1,0) then outgoing (0,1) gives 1, a convex turn; a
            // straight run gives 0 and a reverse turn -1.
            return incoming.x * outgoing.y - incoming.y * outgoing.x > 0;
        }
    }
}
