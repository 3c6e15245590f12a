using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BuyerHighlight
{
    /// <summary>
    /// Highlighting for one item, drawn into a single mesh placed above the item's content:
    /// - one outline band per mark category (Wanted, Contraband, Stolen), the Wanted band thick and
    ///   animated, the others one game pixel wide,
    /// - in cyberpunk style an optional glow fill and a chaser running around the longest contour,
    /// - a corner staircase when the item holds wanted/contraband/stolen items.
    /// All elements share one graphic per item, drawing pre-computed rectangles.
    /// </summary>
    internal sealed class ItemHighlight
    {
        private readonly GameItemElement item;
        private readonly float animationPhase;
        private HighlightMesh mesh;
        private RectTransform frame;
        private readonly ShapeOutline outline = new ShapeOutline();
        private readonly List<Rect> glowAreas = new List<Rect>();
        private readonly List<Rect> bandAreas = new List<Rect>();
        private readonly Rect[] chaserAreas = new Rect[MaxChaserPieces];
        private readonly Color[] bandColors = new Color[MaxBands];
        private readonly int[] bandEnds = new int[MaxBands];
        private readonly List<Rect> cornerAreas = new List<Rect>();
        private readonly List<Color32> cornerColors = new List<Color32>();
        private readonly Color[] heldColors = new Color[MaxBands];
        private int shapeSignature;
        private int layoutRevision = -1;
        private int layoutCellSize = -1;
        private ItemMarks layoutMarks;
        private float opacity = 1f;
        private int cellSize = 16;
        private int thickness = 1;
        private int bandCount;
        private int heldCount;
        private bool hasWantedBand;
        private int gamePixel = 1;
        private bool showsChaser;
        private Color chaserColor;
        private Color glowColor;
        private int chaserPieceCount;
        private bool isVisible;
        private int shownChaserStep = NothingShown;
        private int shownAlphaStep = NothingShown;
        private bool shownGlitching;
        private int shownOffset;

        /// <summary>Alpha of the glow fill relative to the Wanted band's alpha.</summary>
        private const float GlowStrength = 0.12f;
        /// <summary>Non-wanted bands keep a constant transparency.</summary>
        private const float RiskBandOpacity = 0.6f;
        /// <summary>The Wanted band dims by this factor while glitching.</summary>
        private const float GlitchDimming = 0.55f;
        /// <summary>Seconds for one lap of the chaser around the longest contour.</summary>
        private const float ChaserLoopSeconds = 2.4f;
        /// <summary>Share of the longest contour the chaser covers, clamped to between three band
        /// thicknesses and one cell.</summary>
        private const float ChaserShareOfContour = 0.12f;
        private const int MaxChaserPieces = 3;
        /// <summary>One band per mark category.</summary>
        private const int MaxBands = 3;
        /// <summary>Corner staircase sizing in game pixels.</summary>
        private const int CornerLeg = 7;
        private const int CornerStripe = 3;
        private static readonly Color CornerEdgeColor = new Color32(42, 26, 46, 255);
        /// <summary>Marks the shown state as stale; forces the next redraw.</summary>
        private const int NothingShown = -1;

        public ItemHighlight(GameItemElement item)
        {
            this.item = item;
            // Masking to 16 bits and dividing by 65535 maps the hash into 0..1, e.g. 0x8000 gives
            // about 0.5. This staggers glitch and chaser timing per item so items don't move in
            // step.
            this.animationPhase = (item.GetHashCode() & 0xFFFF) / 65535f;

            GameObject auraObject = new GameObject("BuyerHighlight");
            // Same layer as the item's content, so it renders along with it.
            auraObject.layer = item.middle.gameObject.layer;
            // Starts hidden, as isVisible does, so Sync shows it only for a shown item.
            auraObject.SetActive(false);
            mesh = auraObject.AddComponent<HighlightMesh>();
            // Not a raycast target, so clicks and hovers still reach the item underneath.
            mesh.raycastTarget = false;

            frame = mesh.rectTransform;
            // Passing false keeps the local layout instead of preserving the world position.
            frame.SetParent(item.middle.rectTransform, false);
            // Anchored and pivoted at the parent's top-left corner. Zero anchoredPosition puts the
            // frame on that corner, and the glitch offset moves it from there.
            frame.anchorMin = new Vector2(0f, 1f);
            frame.anchorMax = new Vector2(0f, 1f);
            frame.pivot = new Vector2(0f, 1f);
            frame.anchoredPosition = Vector2.zero;
        }

        public bool IsAlive
        {
            // Unity's null check is also true for destroyed objects, so this turns false after
            // Dispose or once the item goes away.
            get { return mesh != null && item.middle != null && !item.IsDestroyed(); }
        }

        public void Sync(HighlightStyle style, ItemMarks marks, int currentCellSize)
        {
            GridShape shape = item.modifiedShape;
            // Without a shape, the last layout and visibility stay as they are.
            if (shape == null) return;

            int signature = ShapeOutline.ComputeSignature(shape);
            // Relayout only when shape, style revision, cell size or marks change. The
            // empty-contour check forces it on the first call and keeps retrying for a shape with
            // no occupied cells.
            if (signature != shapeSignature
                || style.Revision != layoutRevision
                || currentCellSize != layoutCellSize
                || marks != layoutMarks
                || outline.Contours.Count == 0)
            {
                shapeSignature = signature;
                layoutRevision = style.Revision;
                layoutCellSize = currentCellSize;
                layoutMarks = marks;
                outline.Build(shape);
                Layout(style, marks, currentCellSize);
            }

            // Follows the item's background image, toggling the object only on change.
            bool visible = item.background != null && item.background.image != null && item.background.image.enabled;
            if (visible != isVisible)
            {
                isVisible = visible;
                mesh.gameObject.SetActive(isVisible);
            }

            Transform parent = frame.parent;
            // Kept as the last child so it draws above the item's content. It is checked first so
            // the hierarchy is touched only when something was added after it.
            if (parent != null && frame.GetSiblingIndex() != parent.childCount - 1)
                frame.SetAsLastSibling();
        }

        public void Animate(HighlightStyle style, float time)
        {
            // Only the Wanted band animates; other bands stay as the last Draw left them.
            if (!isVisible || !hasWantedBand) return;
            // The pulse runs between 0.45 and 1 with a period of 2π/3.2, about 1.96 seconds.
            float wantedAlpha = style.ShowPulse
                ? Mathf.Lerp(0.45f, 1f, 0.5f + 0.5f * Mathf.Sin(time * 3.2f))
                : 1f;
            bool glitching = style.IsCyberpunk && style.ShowGlitch && Glitch.IsActive(time, animationPhase);
            float alpha = style.Opacity * wantedAlpha * (glitching ? GlitchDimming : 1f);
            // The offset snaps to whole game pixels, e.g. Offset 2.4 at gamePixel 2 gives 4.
            int offset = glitching ? Mathf.RoundToInt(Glitch.Offset(time, animationPhase)) * gamePixel : 0;
            if (offset != shownOffset)
            {
                shownOffset = offset;
                frame.anchoredPosition = new Vector2(offset, 0f);
            }
            // Skip the redraw while nothing visible changed: quantized alpha, the glitch state
            // and the chaser's step. The offset alone still moves, so glitch never sticks.
            int alphaStep = Mathf.RoundToInt(alpha * 255f);
            int chaserStep = showsChaser ? ChaserStepAt(time) : NothingShown;
            if (alphaStep == shownAlphaStep && glitching == shownGlitching && chaserStep == shownChaserStep)
                return;

            shownAlphaStep = alphaStep;
            shownGlitching = glitching;
            shownChaserStep = chaserStep;
            if (showsChaser) PlaceChaser(chaserStep);
            // The accent color replaces the Wanted color only while glitching.
            Draw(glitching ? style.AccentFor(style.WantedColor) : style.WantedColor, alpha);
        }

        public void Dispose()
        {
            // Destroying the object removes the mesh with it; the cleared fields make IsAlive
            // false.
            if (mesh != null) Object.Destroy(mesh.gameObject);
            mesh = null;
            frame = null;
        }

        private void Layout(HighlightStyle style, ItemMarks marks, int currentCellSize)
        {
            // Bands go Wanted, Contraband, Stolen, so band 0 is Wanted exactly when hasWantedBand
            // is set.
            bandCount = 0;
            hasWantedBand = (marks & ItemMarks.Wanted) != 0;
            AddBand(marks, ItemMarks.Wanted, style.WantedColor);
            AddBand(marks, ItemMarks.Contraband, style.ContrabandColor);
            AddBand(marks, ItemMarks.Stolen, style.StolenColor);

            opacity = style.Opacity;
            cellSize = currentCellSize;
            // One game pixel is a sixteenth of a cell and at least 1, e.g. cell 48 gives 3 and
            // cell 10 gives 1.
            gamePixel = Mathf.Max(1, cellSize / 16);
            // Capped at a third of a cell. For example, 4 game pixels at cell 48 is 12 (cap 16),
            // while at cell 9 it is capped to 3.
            thickness = Mathf.Min(style.ThicknessInGamePixels * gamePixel, Mathf.Max(1, cellSize / 3));
            // Sized to the shape's bounding box in cells.
            frame.sizeDelta = new Vector2(outline.Columns * cellSize, outline.Rows * cellSize);
            // Drops any glitch offset left from before.
            frame.anchoredPosition = Vector2.zero;

            glowAreas.Clear();
            if (hasWantedBand && style.IsCyberpunk && style.ShowGlow)
            {
                // The glow fills each run of occupied cells, one cell high.
                foreach (RectInt row in outline.FilledRows)
                    glowAreas.Add(new Rect(row.x * cellSize, row.y * cellSize, row.width * cellSize, cellSize));
            }

            bandAreas.Clear();
            int inset = 0;
            // Bands nest inward, each starting where the previous one ended, and bandEnds marks
            // each band's end in bandAreas for Draw. E.g. a 6-wide Wanted band then Contraband at
            // gamePixel 2 cover insets 0..6 and 6..8.
            for (int band = 0; band < bandCount; band++)
            {
                int bandThickness = hasWantedBand && band == 0 ? thickness : gamePixel;
                ContourGeometry.AddBandRects(outline, cellSize, inset, inset + bandThickness, bandAreas);
                inset += bandThickness;
                bandEnds[band] = bandAreas.Count;
            }

            LayoutCorner(style, marks);

            // LongestContour is null for a shape with no occupied cells.
            showsChaser = hasWantedBand && style.IsCyberpunk && style.ShowChaser && outline.LongestContour != null;
            // The chaser color carries the style opacity but not the pulse.
            chaserColor = WithAlpha(Color.Lerp(style.AccentFor(style.WantedColor), Color.white, 0.25f), opacity);
            glowColor = style.WantedColor;
            chaserPieceCount = 0;
            // Clearing the shown state makes the next Animate redraw.
            shownChaserStep = NothingShown;
            shownAlphaStep = NothingShown;
            shownGlitching = false;
            shownOffset = 0;
            // Static first draw; Animate replaces it when a Wanted band is present.
            Draw(style.WantedColor, opacity);
        }

        private void AddBand(ItemMarks marks, ItemMarks mark, Color color)
        {
            if ((marks & mark) == 0) return;
            // Layout resets bandCount first, and three calls stay within MaxBands.
            bandColors[bandCount] = color;
            bandCount++;
        }

        private void AddHeld(ItemMarks marks, ItemMarks mark, Color color)
        {
            if ((marks & mark) == 0) return;
            heldColors[heldCount] = color;
            heldCount++;
        }

        /// <summary>
        /// A staircase at the item's top-right corner: one stripe per held category in
        /// Wanted/Contraband/Stolen order, each row one game pixel shorter than the last, with a
        /// dark edge pixel at each row's left end. Positions snap to whole game pixels.
        /// </summary>
        private void LayoutCorner(HighlightStyle style, ItemMarks marks)
        {
            cornerAreas.Clear();
            cornerColors.Clear();
            heldCount = 0;
            AddHeld(marks, ItemMarks.HoldsWanted, style.WantedColor);
            AddHeld(marks, ItemMarks.HoldsContraband, style.ContrabandColor);
            AddHeld(marks, ItemMarks.HoldsStolen, style.StolenColor);
            // Nothing to draw without held goods or occupied cells.
            if (heldCount == 0 || outline.FilledRows.Count == 0) return;

            // Top row, rightmost cell: the staircase starts where the corner pixel sits.
            RectInt top = outline.FilledRows[0];
            // FilledRows is ordered by row then column, so this finds the rightmost run of the
            // topmost row.
            foreach (RectInt row in outline.FilledRows)
                if (row.y < top.y || row.y == top.y && row.xMax > top.xMax) top = row;
            float corner = top.xMax * cellSize;          // the cell's right edge
            float rimTop = top.y * cellSize;             // the cell's top edge
            // Index of the last row. With three held categories it is 7 + 2 * 3 = 13, so 14 rows
            // are drawn.
            int steps = CornerLeg + (heldCount - 1) * CornerStripe;
            // Dark edge color, shared by every row.
            Color32 edge = WithAlpha(CornerEdgeColor, opacity);
            for (int step = 0; step <= steps; step++)
            {
                float rowTop = rimTop + step * gamePixel;
                int covered = 0;
                for (int hold = 0; hold < heldCount; hold++)
                {
                    // Each later category reaches further from the corner and runs longer.
                    int reach = Mathf.Max(0, CornerLeg + hold * CornerStripe - step);
                    if (reach <= covered) continue; // hidden behind an earlier slice's width
                    // Each slice covers only what reaches past the previous one. E.g. row 0 with
                    // three categories gives 7, 3 and 3 pixels; at row 8 the reaches are 0, 2 and
                    // 5, so the second gets 2 and the third 3.
                    AddCornerArea(corner - reach * gamePixel, rowTop, (reach - covered) * gamePixel,
                        WithAlpha(heldColors[hold], opacity));
                    covered = reach;
                }
                // Edge pixel just left of the widest slice. On the last row every slice is 0 wide,
                // leaving only the pixel at the corner, which closes the diagonal.
                AddCornerArea(corner - (covered + 1) * gamePixel, rowTop, gamePixel, edge);
            }
        }

        private void AddCornerArea(float left, float top, float width, Color32 color)
        {
            // Every corner area is one game pixel high.
            cornerAreas.Add(new Rect(left, top, width, gamePixel));
            cornerColors.Add(color);
        }

        private void Draw(Color wantedColor, float wantedAlpha)
        {
            mesh.Clear();
            // The glow follows the Wanted alpha at 12%, e.g. alpha 1 gives 0.12.
            Color32 glow = WithAlpha(glowColor, GlowStrength * wantedAlpha);
            for (int i = 0; i < glowAreas.Count; i++) mesh.Add(glowAreas[i], glow);

            // Bands are sliced out of bandAreas by the ends recorded in Layout.
            int begin = 0;
            for (int band = 0; band < bandCount; band++)
            {
                // Risk bands use opacity times 0.6, e.g. 0.8 gives 0.48.
                Color32 color = hasWantedBand && band == 0
                    ? WithAlpha(wantedColor, wantedAlpha)
                    : WithAlpha(bandColors[band], opacity * RiskBandOpacity);
                for (int i = begin; i < bandEnds[band]; i++) mesh.Add(bandAreas[i], color);
                begin = bandEnds[band];
            }
            Color32 chaser = chaserColor;
            for (int i = 0; i < chaserPieceCount; i++) mesh.Add(chaserAreas[i], chaser);
            // On top of the silhouette so the thin risk line never shows through the mark.
            for (int i = 0; i < cornerAreas.Count; i++) mesh.Add(cornerAreas[i], cornerColors[i]);
            mesh.Redraw();
        }

        /// <summary>The chaser's position along the longest contour in whole game pixels:
        /// advancing in whole pixels makes it move like the game's own sprites.</summary>
        private int ChaserStepAt(float time)
        {
            // Perimeter in UI units, e.g. 8 cell edges at cell 32 is 256; at gamePixel 2 the step
            // then runs 0..127.
            float perimeter = outline.LongestContour.TotalLength * cellSize;
            // The phase shifts each item's start by a share of one lap.
            float progress = Mathf.Repeat((time / ChaserLoopSeconds + animationPhase) * perimeter, perimeter);
            return Mathf.FloorToInt(progress / gamePixel);
        }

        private void PlaceChaser(int step)
        {
            Contour contour = outline.LongestContour;
            // E.g. 8 cell edges at cell 32 gives 30.72, which lies within 3 * thickness and one
            // cell.
            float pieceLength = Mathf.Clamp(
                contour.TotalLength * cellSize * ChaserShareOfContour, 3f * thickness, cellSize);
            float position = step * gamePixel;
            int segment = 0;
            float segmentStart = 0f;
            // Finds the segment holding the position; the last segment takes any remainder.
            while (segment < contour.Segments.Count - 1
                && segmentStart + contour.Segments[segment].Length * cellSize <= position)
            {
                segmentStart += contour.Segments[segment].Length * cellSize;
                segment++;
            }
            chaserPieceCount = 0;
            // A piece running past a segment's end continues at the next segment's start, in at
            // most three pieces.
            while (chaserPieceCount < MaxChaserPieces && pieceLength > 0f)
            {
                ContourSegment current = contour.Segments[segment];
                float segmentLength = current.Length * cellSize;
                float begin = position - segmentStart;
                float end = Mathf.Min(segmentLength, begin + pieceLength);
                // Spans the outer thickness, the same inset as the Wanted band.
                chaserAreas[chaserPieceCount] = ContourGeometry.SegmentRect(current, cellSize, begin, end, 0, thickness);
                chaserPieceCount++;
                pieceLength -= end - begin;
                segmentStart = 0f;
                position = 0f;
                // Wraps to the first segment, as the contour is closed.
                segment = (segment + 1) % contour.Segments.Count;
            }
        }

        private static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
