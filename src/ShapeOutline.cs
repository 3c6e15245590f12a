/*
 * Turns a grid shape into cell-unit geometry for drawing: a cached occupancy grid, the horizontal
 * runs of occupied cells, and the closed boundary contours traced along cell edges. Build must run
 * before any member is read; it fills the occupancy cache first, and both the runs and the contour
 * tracing read that cache. Tracing records each exposed cell side as a corner index plus one of
 * four directions, walks unvisited edges into loops, then merges consecutive steps of equal
 * direction into segments. ItemHighlight compares ComputeSignature to decide when to rebuild, then
 * scales these cell-unit results by its cell size to lay out bands, glow rows and the chaser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BuyerHighlight
{
    /// <summary>One closed boundary of the shape, ordered in tracing direction. Occupied cells
    /// lie to the right of every segment's direction.</summary>
    internal sealed class Contour
    {
        /// <summary>
        /// Number of unit cell edges in the contour, equal to the sum of its segment lengths; for
        /// two cells side by side it is 6.
        /// </summary>
        public int TotalLength;
        public readonly List<ContourSegment> Segments = new List<ContourSegment>();
    }

    /// <summary>
    /// Cell occupancy of a grid shape, its horizontal runs of occupied cells and the traced
    /// boundary contours, all in cell units.
    /// </summary>
    internal sealed class ShapeOutline
    {
        private bool[] occupied = new bool[0];
        private bool[] edgeExists = new bool[0];
        private bool[] edgeVisited = new bool[0];
        private readonly List<int> stepVertices = new List<int>();
        private readonly List<int> stepDirections = new List<int>();
        private static readonly Vector2Int[] StepDirections =
        {
            new Vector2Int(1, 0),   // right
            new Vector2Int(0, 1),   // down
            new Vector2Int(-1, 0),  // left
            new Vector2Int(0, -1),  // up
        };

        public int Columns { get; private set; }
        public int Rows { get; private set; }
        /// <summary>Horizontal runs of occupied cells in cell units.</summary>
        public readonly List<RectInt> FilledRows = new List<RectInt>();
        public readonly List<Contour> Contours = new List<Contour>();
        public Contour LongestContour { get; private set; }

        public static int ComputeSignature(GridShape shape)
        {
            // Multiplication binds before XOR, so the seed is (width * 397) XOR height; each cell
            // then folds in as 0 or 1, giving a hash that changes with size or occupancy, though
            // distinct shapes can still collide.
            int signature = shape.globalWidth * 397 ^ shape.globalHeight;
            for (int y = 0; y < shape.globalHeight; y++)
                for (int x = 0; x < shape.globalWidth; x++)
                    signature = signature * 31 + (shape.Get(shape.minX + x, shape.minY + y) != 0 ? 1 : 0);
            return signature;
        }

        public void Build(GridShape shape)
        {
            // Negative sizes clamp to zero, which leaves no runs and no contours.
            Columns = Mathf.Max(0, shape.globalWidth);
            Rows = Mathf.Max(0, shape.globalHeight);
            // The order matters: both later steps read the occupancy cache rather than the shape.
            ReadOccupancy(shape);
            BuildFilledRows();
            BuildContours();
        }

        private bool IsOccupied(int column, int row)
        {
            // Cells outside the bounding rectangle count as free, so callers can probe neighbours
            // at -1 or at Columns without their own bounds check; this also hides entries past
            // Columns * Rows left over in the reused array.
            return column >= 0 && row >= 0 && column < Columns && row < Rows && occupied[row * Columns + column];
        }

        /// <summary>Caches the shape's cells so later lookups skip GridShape.Get.</summary>
        private void ReadOccupancy(GridShape shape)
        {
            int cells = Columns * Rows;
            // The array only grows; a smaller shape reuses it, and only the first Columns * Rows
            // entries are rewritten.
            if (occupied.Length < cells) occupied = new bool[cells];
            for (int y = 0; y < Rows; y++)
                for (int x = 0; x < Columns; x++)
                    occupied[y * Columns + x] = shape.Get(shape.minX + x, shape.minY + y) != 0;
        }

        private void BuildFilledRows()
        {
            FilledRows.Clear();
            for (int y = 0; y < Rows; y++)
            {
                int x = 0;
                while (x < Columns)
                {
                    if (!IsOccupied(x, y)) { x++; continue; }
                    // Example: a row reading occupied, occupied, free, occupied yields the runs
                    // (0, y, 2, 1) and (3, y, 1, 1).
                    int begin = x;
                    while (IsOccupied(x, y)) x++;
                    FilledRows.Add(new RectInt(begin, y, x - begin, 1));
                }
            }
        }

        /// <summary>Index of a cell corner. Outline edges are recorded only where an occupied
        /// cell meets a free one or the bounding rectangle, keyed by the corner they start at and
        /// their direction (occupied cell kept to the right going right/down/left/up).</summary>
        private int VertexIndex(int x, int y)
        {
            // Corners form a (Columns + 1) by (Rows + 1) grid; each corner owns four edge slots,
            // one per entry of StepDirections, so an edge is stored at VertexIndex * 4 +
            // direction.
            return y * (Columns + 1) + x;
        }

        private void BuildContours()
        {
            Contours.Clear();
            LongestContour = null;
            int edgeCount = (Columns + 1) * (Rows + 1) * 4;
            if (edgeExists.Length < edgeCount)
            {
                edgeExists = new bool[edgeCount];
                edgeVisited = new bool[edgeCount];
            }
            Array.Clear(edgeExists, 0, edgeCount);
            Array.Clear(edgeVisited, 0, edgeCount);
            for (int y = 0; y < Rows; y++)
            {
                for (int x = 0; x < Columns; x++)
                {
                    if (!IsOccupied(x, y)) continue;
                    // Each exposed side becomes one edge with the cell to its right, y pointing
                    // down: the top side runs right from the top-left corner, the right side runs
                    // down, the bottom runs left and the left side runs up.
                    if (!IsOccupied(x, y - 1)) edgeExists[VertexIndex(x, y) * 4 + 0] = true;
                    if (!IsOccupied(x + 1, y)) edgeExists[VertexIndex(x + 1, y) * 4 + 1] = true;
                    if (!IsOccupied(x, y + 1)) edgeExists[VertexIndex(x + 1, y + 1) * 4 + 2] = true;
                    if (!IsOccupied(x - 1, y)) edgeExists[VertexIndex(x, y + 1) * 4 + 3] = true;
                }
            }
            // Scanning in index order starts each contour at the first unvisited edge found;
            // tracing marks every edge it walks, so each edge belongs to exactly one contour.
            for (int edge = 0; edge < edgeCount; edge++)
            {
                if (!edgeExists[edge] || edgeVisited[edge]) continue;
                Contour contour = TraceContour(edge / 4, edge % 4);
                Contours.Add(contour);
                // Only a strictly longer contour replaces the current one, so among equal lengths
                // the first traced is kept.
                if (LongestContour == null || contour.TotalLength > LongestContour.TotalLength)
                    LongestContour = contour;
            }
        }

        /// <summary>Follows the occupied cells' boundary, preferring to turn right, then go
        /// straight, then turn left (never reversing), until no unvisited edge continues it.</summary>
        private Contour TraceContour(int startVertex, int startDirection)
        {
            stepVertices.Clear();
            stepDirections.Clear();
            int vertex = startVertex, direction = startDirection;
            while (true)
            {
                // Marking before moving makes the starting edge unavailable, so a closed loop
                // stops once it returns to its start.
                edgeVisited[vertex * 4 + direction] = true;
                stepVertices.Add(vertex);
                stepDirections.Add(direction);
                Vector2Int step = StepDirections[direction];
                // Decodes the current corner back to x and y before stepping one unit in the
                // chosen direction.
                int x = vertex % (Columns + 1) + step.x;
                int y = vertex / (Columns + 1) + step.y;
                vertex = VertexIndex(x, y);
                int next = ChooseNextDirection(vertex, direction);
                if (next < 0) break;
                direction = next;
            }
            return MergeSteps();
        }

        private int ChooseNextDirection(int vertex, int arrivingDirection)
        {
            for (int turn = 1; turn >= -1; turn--)
            {
                // Adding the turn rotates clockwise on screen: arriving up (3), turn 1 gives right
                // (0), turn 0 keeps up, and turn -1 gives left (2).
                int candidate = (arrivingDirection + turn + StepDirections.Length) % StepDirections.Length;
                int edge = vertex * 4 + candidate;
                if (edgeExists[edge] && !edgeVisited[edge]) return candidate;
            }
            return -1;
        }

        private Contour MergeSteps()
        {
            Contour contour = new Contour();
            int stepCount = stepDirections.Count;
            if (stepCount == 0) return contour;
            // Start a segment after a direction change, so merged runs never cut a straight side.
            int begin = 0;
            // If every step shares one direction, begin stays 0.
            for (int i = 0; i < stepCount; i++)
                if (stepDirections[i] != stepDirections[(i - 1 + stepCount) % stepCount]) { begin = i; break; }
            ContourSegment segment = new ContourSegment();
            bool hasOpenSegment = false;
            for (int offset = 0; offset < stepCount; offset++)
            {
                int step = (begin + offset) % stepCount;
                int direction = stepDirections[step];
                // Vector2Int equality compares both components, so a step extends the open segment
                // only when its direction matches exactly.
                if (hasOpenSegment && StepDirections[direction] == segment.Direction)
                {
                    segment.Length++;
                    continue;
                }
                if (hasOpenSegment) contour.Segments.Add(segment);
                int vertex = stepVertices[step];
                // Only the first step's corner is stored as the start; later steps in the same
                // direction just add to Length.
                segment = new ContourSegment
                {
                    Start = new Vector2Int(vertex % (Columns + 1), vertex / (Columns + 1)),
                    Direction = StepDirections[direction],
                    Length = 1,
                };
                hasOpenSegment = true;
            }
            // The last open segment is added after the loop; for two side-by-side cells the result
            // is right 2, down 1, left 2, up 1.
            contour.Segments.Add(segment);
            // TotalLength counts unit steps, not segments.
            contour.TotalLength = stepCount;
            return contour;
        }
    }
}
