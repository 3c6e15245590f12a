/*
 * A UI graphic that draws a set of coloured rectangles as one mesh. Callers Clear it, Add
 * rectangles with their colours, and then call Redraw so the canvas rebuilds the mesh.
 * OnPopulateMesh turns each stored rectangle into four vertices and two triangles with the y axis
 * negated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BuyerHighlight
{
    // One graphic per item draws its whole frame: every band rectangle is a quad in a single vertex helper.
    internal sealed class HighlightMesh : MaskableGraphic
    {
        /// <summary>
        /// A parallel list with colors: entry i of each belongs to the same quad, and Add and Clear
        /// keep the two lists the same length.
        /// </summary>
        private readonly List<Rect> areas = new List<Rect>();
        private readonly List<Color32> colors = new List<Color32>();

        public void Clear()
        {
            areas.Clear();
            colors.Clear();
        }

        public void Add(Rect area, Color32 color)
        {
            // Empty or inverted rectangles are dropped, so they never produce a quad.
            if (area.width <= 0 || area.height <= 0)
            {
                return;
            }

            areas.Add(area);
            colors.Add(color);
        }

        // Lets the canvas build the quads again.
        public void Redraw()
        {
            SetVerticesDirty();
        }

        protected override void OnPopulateMesh(VertexHelper vertexHelper)
        {
            vertexHelper.Clear();

            for (int i = 0; i < areas.Count; i++)
            {
                Rect area = areas[i];
                Color32 color = colors[i];
                // Each quad adds four vertices, so quad i starts at vertex i times four.
                int vertex = i * 4;
                vertexHelper.AddVert(new Vector3(area.xMin, -area.yMax), color, Vector4.zero);
                vertexHelper.AddVert(new Vector3(area.xMin, -area.yMin), color, Vector4.zero);
                vertexHelper.AddVert(new Vector3(area.xMax, -area.yMin), color, Vector4.zero);
                vertexHelper.AddVert(new Vector3(area.xMax, -area.yMax), color, Vector4.zero);
                vertexHelper.AddTriangle(vertex, vertex + 1, vertex + 2);
                vertexHelper.AddTriangle(vertex + 2, vertex + 3, vertex);
            }
        }
    }
}
