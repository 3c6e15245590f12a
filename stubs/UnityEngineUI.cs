// Stand-in for Unity's UI (namespace UnityEngine.UI): graphics keep what they would draw. The canvas pass in
// Engine.RunFrame asks each dirty graphic for its mesh and keeps it in builtMesh, so the host can read it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        // A new graphic has not been built yet.
        private bool verticesDirty = true;

        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public VertexHelper builtMesh { get; private set; } = new VertexHelper();

        public void SetVerticesDirty() => verticesDirty = true;

        protected virtual void OnPopulateMesh(VertexHelper vertexHelper) => vertexHelper.Clear();

        internal void Rebuild()
        {
            if (!verticesDirty) return;
            verticesDirty = false;
            builtMesh = new VertexHelper();
            OnPopulateMesh(builtMesh);
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
    }

    public sealed class VertexHelper
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        public readonly List<Color32> colors = new List<Color32>();
        public readonly List<int> indices = new List<int>();

        public void Clear()
        {
            positions.Clear();
            colors.Clear();
            indices.Clear();
        }

        // The texture coordinates are not kept: nothing here samples a texture.
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            positions.Add(position);
            colors.Add(color);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }
    }
}
