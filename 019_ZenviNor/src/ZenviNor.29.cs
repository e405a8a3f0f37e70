/// <summary>
/// Reduces image colours to an indexed palette with an octree, and also holds several small
/// rendering and format adapters. OctreeQuantizer passes each visited pixel to Octree, which walks
/// one child per bit level, sums colours in leaves and keeps lists of inner nodes per level.
/// Building the palette merges the deepest inner nodes until few enough leaves remain and numbers
/// the leaves, so TransformPalette must run before MapPixel looks pixels up. BitmapContourExtractor
/// renders text to a bitmap, thins the filled pixels, splits the columns into runs and traces pixel
/// chains into contours per run. The other classes turn DWF point sets into diamond markers,
/// compute lazy DGN image bounds, route wipeouts and pen options, expose CF2 bounds and name a
/// shift-in control node.
/// </summary>
[System.Security.SecurityCritical]
internal sealed class OctreeQuantizer : IndexedBitmapConverter {
    /// <summary>
    /// Shared by all three phases: pixels are added while visiting, the palette is built from it,
    /// and pixels are then mapped through it.
    /// </summary>
    private OctreeQuantizer.Octree octree;
    /// <summary>
    /// The palette slot that holds fully transparent pixels; real colours go in the slots below it.
    /// </summary>
    private int maxColors;
    internal OctreeQuantizer(int maxColors, int maxColorBits) : base(false) {
        // Capped at 255 so that maxColors itself still fits in a byte when MapPixel returns it as
        // the transparent index.
        if (maxColors > 255) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922789109), maxColors, ResourceStrings2.GetString(-922789104));
        }
        // maxColorBits is the tree depth, and nodes at that depth are leaves; 1 to 8 matches 8-bit
        // channels and the nine-slot reducibleNodes array.
        if (maxColorBits < 1 | maxColorBits > 8) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922788659), maxColorBits, ResourceStrings2.GetString(-922788654));
        }
        octree = new OctreeQuantizer.Octree(maxColorBits);
        this.maxColors = maxColors;
    }
    [System.Security.SecurityCritical]
    protected override void OnPixelVisited(Color2 pixel) {
        octree.AddColor(pixel);
    }
    [System.Security.SecurityCritical]
    protected override byte MapPixel(Color2 pixel) {
        // Pixels with zero alpha skip the lookup and get the transparent slot; any other pixel
        // must have been visited first, or GetColorIndex throws.
        byte paletteIndex = (byte)maxColors;
        if (pixel.GetA() > 0) {
            paletteIndex = (byte)octree.GetColorIndex(pixel);
        }
        return paletteIndex;
    }
    [System.Security.SecurityCritical]
    protected override BufferedItems TransformPalette(BufferedItems original) {
        // Leaves are merged until at most maxColors - 1 remain; with maxColors 16, colours fill
        // slots 0 to 14, slot 16 becomes transparent and slot 15 is left as it was. original must
        // hold at least maxColors + 1 items.
        System.Collections.Generic.List<Color2> palette = octree.GetPalette(maxColors - 1);
        for (int index = 0; index < palette.Count; index++) {
            original.GetItems()[index] = palette[index];
        }
        original.GetItems()[maxColors] = Color2.FromArgb(0, 0, 0, 0);
        return original;
    }
    [System.Security.SecurityCritical]
    private sealed class Octree {
        /// <summary>
        /// Indexed by tree level when the child slot is computed, so it needs one entry for each
        /// level below maxColorBits.
        /// </summary>
        private static int[] mask;
        private OctreeQuantizer.Octree.OctreeNode root;
        private int leafCount;
        /// <summary>
        /// Head of a singly linked list of inner nodes for each level, chained through
        /// nextReducible; new nodes go in at the head, so Reduce merges the most recently created
        /// node first.
        /// </summary>
        private OctreeQuantizer.Octree.OctreeNode[] reducibleNodes;
        private int maxColorBits;
        /// <summary>
        /// previousNode and previousColor cache the leaf reached by the last pixel, so a run of
        /// identical pixels skips the descent.
        /// </summary>
        private OctreeQuantizer.Octree.OctreeNode previousNode;
        private int previousColor;
        internal Octree(int maxColorBits) {
            this.maxColorBits = maxColorBits;
            leafCount = 0;
            // Nine slots cover every inner level for any depth up to 8.
            reducibleNodes = new OctreeQuantizer.Octree.OctreeNode[9];
            // The root sits at level 0 and is never a leaf, because maxColorBits is at least 1.
            root = new OctreeQuantizer.Octree.OctreeNode(0, this.maxColorBits, this);
            previousColor = 0;
            previousNode = null;
        }
        internal void AddColor(Color2 pixel) {
            // A repeated ARGB value is added straight to the cached leaf. At the start
            // previousColor is 0 with no node, so a pixel whose ARGB is 0 takes the branch below
            // and does a full descent.
            if (previousColor == pixel.ToArgb()) {
                if (previousNode == null) {
                    previousColor = pixel.ToArgb();
                    root.AddColor(pixel, maxColorBits, 0, this);
                    return;
                }
                previousNode.AddToTotals(pixel);
                return;
            }
            previousColor = pixel.ToArgb();
            root.AddColor(pixel, maxColorBits, 0, this);
        }
        private void Reduce() {
            // Scans from the deepest inner level upward and stops at level 0 without checking it,
            // so the root is merged only when no deeper lists remain.
            int index = maxColorBits - 1;
            for (; index > 0 && reducibleNodes[index] == null; index--) {
            }
            OctreeQuantizer.Octree.OctreeNode node = reducibleNodes[index];
            reducibleNodes[index] = node.GetNextReducible();
            // Merging removes the children and turns this node into a leaf: a node with three leaf
            // children lowers leafCount by 2, and a node with one child lowers it by 0.
            leafCount -= node.MergeChildren();
            // The cached leaf may have just been merged into its parent, so the shortcut in
            // AddColor is dropped until the next full descent.
            previousNode = null;
        }
        private int GetLeaves() {
            return leafCount;
        }
        private void SetLeaves(int value) {
            leafCount = value;
        }
        protected OctreeQuantizer.Octree.OctreeNode[] GetReducibleNodes() {
            return reducibleNodes;
        }
        protected void SetLastNode(OctreeQuantizer.Octree.OctreeNode node) {
            previousNode = node;
        }
        internal System.Collections.Generic.List<Color2> GetPalette(int colorCount) {
            // Each pass merges one node; passes that merge single-child nodes change nothing, and
            // the loop simply goes on to the next node.
            while (GetLeaves() > colorCount) {
                Reduce();
            }
            System.Collections.Generic.List<Color2> palette = new System.Collections.Generic.List<Color2>(GetLeaves());
            int paletteIndex = 0;
            // Numbers the leaves in the same order they are added to the list, so a leaf's
            // paletteIndex is also its position in the returned palette.
            root.BuildPalette(palette, ref paletteIndex);
            return palette;
        }
        internal int GetColorIndex(Color2 pixel) {
            return root.GetColorIndex(pixel, 0);
        }
        [System.Security.SecurityCritical]
        protected sealed class OctreeNode {
            private bool leaf;
            private int pixelCount;
            private int red;
            private int green;
            private int blue;
            private OctreeQuantizer.Octree.OctreeNode[] children;
            private OctreeQuantizer.Octree.OctreeNode nextReducible;
            private int paletteIndex;
            internal OctreeNode(int level, int colorBits, OctreeQuantizer.Octree octree) {
                // A node created at depth colorBits is a leaf and is counted at once; other nodes
                // are pushed onto their level's reducible list.
                leaf = level == colorBits;
                blue = 0;
                green = 0;
                red = 0;
                pixelCount = 0;
                if (leaf) {
                    octree.SetLeaves(octree.GetLeaves() + 1);
                    nextReducible = null;
                    children = null;
                    return;
                }
                nextReducible = octree.GetReducibleNodes()[level];
                octree.GetReducibleNodes()[level] = this;
                children = new OctreeQuantizer.Octree.OctreeNode[8];
            }
            internal void AddColor(Color2 pixel, int colorBits, int level, OctreeQuantizer.Octree octree) {
                if (leaf) {
                    // Records this leaf so the next identical pixel can be added without walking
                    // down the tree.
                    AddToTotals(pixel);
                    octree.SetLastNode(this);
                    return;
                }
                int shift = 7 - level;
                // The child slot ORs the masked red, green and blue values shifted right by shift
                // - 2, shift - 1 and shift; at level 0 those shifts are 5, 6 and 7. GetColorIndex
                // must use the same formula to reach the same leaf.
                int index = (pixel.GetR() & OctreeQuantizer.Octree.mask[level]) >> shift - 2 | (pixel.GetG() & OctreeQuantizer.Octree.mask[level]) >> shift - 1 | (pixel.GetB() & OctreeQuantizer.Octree.mask[level]) >> shift;
                OctreeQuantizer.Octree.OctreeNode child = children[index];
                if (child == null) {
                    child = new OctreeQuantizer.Octree.OctreeNode(level + 1, colorBits, octree);
                    children[index] = child;
                }
                child.AddColor(pixel, colorBits, level + 1, octree);
            }
            internal OctreeQuantizer.Octree.OctreeNode GetNextReducible() {
                return nextReducible;
            }
            internal void SetNextReducible(OctreeQuantizer.Octree.OctreeNode node) {
                nextReducible = node;
            }
            internal OctreeQuantizer.Octree.OctreeNode[] GetChildren() {
                return children;
            }
            /// <summary>
            /// Sums the children's totals into this node, drops the children and marks the node as
            /// a leaf. Reduce has already taken it off its level list.
            /// </summary>
            internal int MergeChildren() {
                blue = 0;
                green = 0;
                red = 0;
                int childCount = 0;
                for (int index = 0; index < 8; index++) {
                    if (children[index] != null) {
                        red += children[index].red;
                        green += children[index].green;
                        blue += children[index].blue;
                        pixelCount += children[index].pixelCount;
                        childCount++;
                        children[index] = null;
                    }
                }
                leaf = true;
                // Returns the net change in leaf count, which is the number of children merged
                // minus the one leaf this node becomes.
                return childCount - 1;
            }
            internal void BuildPalette(System.Collections.Generic.List<Color2> palette, ref int currentIndex) {
                if (leaf) {
                    // Depth-first in child-slot order, so the indices run 0, 1, 2 and so on across
                    // the leaves.
                    paletteIndex = currentIndex++;
                    // The palette colour is each channel's sum divided by the pixel count, using
                    // integer division, so fractions are dropped.
                    palette.Add(Color2.FromArgb(red / pixelCount, green / pixelCount, blue / pixelCount));
                    return;
                }
                for (int index = 0; index < 8; index++) {
                    if (children[index] != null) {
                        children[index].BuildPalette(palette, ref currentIndex);
                    }
                }
            }
            internal int GetColorIndex(Color2 pixel, int level) {
                // A leaf returns the index that BuildPalette gave it; an inner node passes the
                // pixel on to the child chosen by the same bits as AddColor.
                int result = paletteIndex;
                if (!leaf) {
                    int shift = 7 - level;
                    int index = (pixel.GetR() & OctreeQuantizer.Octree.mask[level]) >> shift - 2 | (pixel.GetG() & OctreeQuantizer.Octree.mask[level]) >> shift - 1 | (pixel.GetB() & OctreeQuantizer.Octree.mask[level]) >> shift;
                    if (children[index] != null) {
                        result = children[index].GetColorIndex(pixel, level + 1);
                    } else {
                        // Reached only when the pixel's path was never built, which means that
                        // colour was never added while visiting.
                        throw new System.Exception(ResourceStrings2.GetString(-922789067));
                    }
                }
                return result;
            }
            internal void AddToTotals(Color2 pixel) {
                pixelCount++;
                red += pixel.GetR();
                green += pixel.GetG();
                blue += pixel.GetB();
            }
        }
    }
}
internal sealed class PointSetConverter2 : WhipGeometryBuilder {
    /// <summary>
    /// Builds one group holding a diamond marker for each point, all of them sharing a single pen
    /// and brush.
    /// </summary>
    public override NodeBase5 VisitDrawable(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer renderer) {
        int index;
        float markerSize;
        ShapeGroup shape;
        ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] points = ((ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipPointSet)drawable).Points;
        ArgbColor3 drawableColor = new ArgbColor3(GetDominantColor(drawable));
        VisitableNode2 node;
        // When the options ask for the draw colour, that colour overrides the drawable's dominant
        // colour for the outline.
        ArgbColor3 lineColor = renderer.GetRasterizationOptions().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor ? new ArgbColor3(renderer.GetRasterizationOptions().DrawColor.ToArgb()) : drawableColor;
        Transform2 transform;
        float lineWeight = DrawableElementFactory.GetLineWeight(drawable, true);
        node = new VisitableNode2();
        PenSettings pen = DashPatternHelper.CreatePenFromLine(new TransformEntry(lineColor, lineWeight));
        // Both colours are compared with alpha forced to 255. If the drawable colour equals the
        // background, the fill uses the drawable colour; otherwise it uses the line colour.
        Brush3 brush = new SolidFill(new ArgbColor3(255, drawableColor) == new ArgbColor3(255, renderer.GetBackgroundColor()) ? drawableColor : lineColor);
        markerSize = DrawableElementFactory.GetLineWeight(drawable, false);
        // Left, top, right and bottom vertices around the origin. Every shape shares this array
        // and is placed by its own translation.
        Vector3D2[] markerVertices = new Vector3D2[]{new Vector3D2(-markerSize, 0d), new Vector3D2(0d, -markerSize), new Vector3D2(markerSize, 0d), new Vector3D2(0d, markerSize)};
        for (index = 0; index < points.Length; index++) {
            transform = new Transform2();
            transform.Translate(points[index].X, points[index].Y);
            shape = ShapeGroup.FromShapes(markerVertices, true);
            shape.SetCurrent(transform);
            shape.SetPen(pen);
            shape.SetBrush(brush);
            node.AddChild(shape);
        }
        ((ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipPolymarker)drawable).ShiftPoint = renderer.ShiftPoint;
        node.SourceObjects.Add(drawable);
        return node;
    }
}
/// <summary>
/// Supplies bounds for one DGN image, computed on first use.
/// </summary>
internal sealed class DgnImageInfo : IRangeSet {
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool valid;
    private bool calculated;
    private ZenviNor.FileFormats.Dgn.DgnImage image;
    private int index;
    private object tag;
    /// <summary>
    /// Chains to the private constructor first, which clears the flag and zeroes both corners.
    /// </summary>
    public DgnImageInfo(ZenviNor.FileFormats.Dgn.DgnImage image, int index) : this() {
        this.image = image;
        this.index = index;
    }
    private DgnImageInfo() {
        calculated = false;
        SetMinimum(Vector3D2.Zero);
        SetMaximum(Vector3D2.Zero);
    }
    public Vector3D2 GetMinimum() {
        // The first call to any of the three getters computes minimum, maximum and valid together;
        // later calls return the stored values.
        if (!calculated) {
            Calculate();
            calculated = true;
        }
        return minimum;
    }
    private void SetMinimum(Vector3D2 value) {
        minimum = value;
    }
    public Vector3D2 GetMaximum() {
        if (!calculated) {
            Calculate();
            calculated = true;
        }
        return maximum;
    }
    private void SetMaximum(Vector3D2 value) {
        maximum = value;
    }
    public bool IsValid() {
        if (!calculated) {
            Calculate();
            calculated = true;
        }
        return valid;
    }
    private void SetValid(bool value) {
        valid = value;
    }
    public object GetTag() {
        return tag;
    }
    private void SetTag(object value) {
        tag = value;
    }
    /// <summary>
    /// Rejects infinities and NaN, and also the exact float.MinValue and float.MaxValue.
    /// </summary>
    private bool IsFiniteValue(float value) {
        if (float.IsInfinity(value) || float.IsNaN(value) || value == float.MinValue) {
            return false;
        }
        return !(value == float.MaxValue);
    }
    private void Calculate() {
        if (calculated) {
            return;
        }
        BoundsCalculator3 bounds = new BoundsCalculator3(image);
        minimum = new Vector3D2(bounds.GetMinCorner().X, bounds.GetMinCorner().Y, bounds.GetMinCorner().Z);
        maximum = new Vector3D2(bounds.GetMaxCorner().X, bounds.GetMaxCorner().Y, bounds.GetMaxCorner().Z);
        // Each coordinate is narrowed to float before testing, so a double beyond float range
        // becomes infinity and fails. All six must pass for the bounds to count as valid.
        valid = IsFiniteValue((float)minimum.GetX()) && (IsFiniteValue((float)minimum.GetY()) && IsFiniteValue((float)minimum.GetZ()) && IsFiniteValue((float)maximum.GetX()) && IsFiniteValue((float)maximum.GetY())) && IsFiniteValue((float)maximum.GetZ());
    }
    public void Clear() {
    }
    public void Resize(int size) {
    }
    /// <summary>
    /// True only within about 1e-4 of -1e20 or +1e20: 1e20 gives true and 0 gives false.
    /// </summary>
    public bool Contains(double value) {
        if (System.Math.Abs(value + 1e+20) < 9.999999747378752e-05) {
            return true;
        }
        return System.Math.Abs(value - 1e+20) < 9.999999747378752e-05;
    }
}
internal sealed class PenOptionsApplier : RasterizationContextBase {
    /// <summary>
    /// Passes the options on to DashPatternHelper.SetPenOptions without changing them.
    /// </summary>
    internal override void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions options) {
        DashPatternHelper.SetPenOptions(options);
    }
}
internal sealed class WipeoutConverter : CadEntityHandler3 {
    public override ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType() {
        return ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.WIPEOUT;
    }
    /// <summary>
    /// Every wipeout is drawn in the renderer's background colour, whatever its own colour
    /// settings.
    /// </summary>
    protected override ArgbColor3 ResolveEntityColor(CadRenderer renderer, TransformEntry entry) {
        return renderer.GetBackgroundColor();
    }
    /// <summary>
    /// The entity must be a CadWipeout or the cast throws; its boundary items are built against the
    /// current render context.
    /// </summary>
    protected override System.Collections.Generic.List<ByteStreamReader3> FlattenEntities(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer) {
        ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout wipeout = (ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout)entity;
        return wipeout.GetBoundaryItems(renderer.GetEldeTix().GetRenderContext());
    }
}
internal sealed class BitmapContourExtractor {
    /// <summary>
    /// Static multiplier shared by every instance; font height is scale * fontSize.
    /// </summary>
    internal static int scale;
    /// <summary>
    /// With neighbourOffsetsY, gives the step for each of the eight directions that TraceContour
    /// tries, indexed by IndexState.Direction.
    /// </summary>
    private static readonly int[] neighbourOffsetsX;
    private static readonly int[] neighbourOffsetsY;
    private readonly TextLayout5 textLayout;
    private readonly string text;
    private readonly int fontSize;
    private readonly int width;
    /// <summary>
    /// State of each pixel, indexed [column, row].
    /// </summary>
    private readonly PixelState[,] pixels;
    public BitmapContourExtractor(TextLayout5 textLayout, string text, int fontSize) {
        this.textLayout = textLayout;
        this.text = text;
        this.fontSize = fontSize;
        // Allows a square of height pixels per character: with scale 1 and fontSize 10, the font
        // height is 10, the height is (int)(10 * 1.6) = 16, and "abc" gives a width of 48.
        width = GetHeight() * text.Length;
        pixels = new PixelState[width, GetHeight()];
    }
    private int GetFontHeight() {
        return scale * fontSize;
    }
    private int GetHeight() {
        return (int)(GetFontHeight() * 1.6);
    }
    public PathSimplifier ExtractContours() {
        int x, y, rangeIndex;
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> contour;
        int[] neighbourXs, neighbourYs;
        System.Collections.Generic.List<int> columnRanges;
        using (RasterImage3 image = new RasterImage3(width, GetHeight())) {
            using (RenderBridge bridge = RenderBridge.FromHandle(image)) {
                bridge.SetLayer(ColorMatrix3.AntiAlias);
                // Draws the text in black at the origin with anti-aliasing.
                bridge.Export(text, new TextFont(textLayout.GetPrimaryName(), (float)GetFontHeight(), textLayout.GetOptions()), (DisposableResource)new PathAdapter(Color2.GetBlack()), new Offset2D(0f, 0f));
            }
            byte[] bytes = ReadPixels(image);
            int offset = 0;
            for (int row = 0; row < GetHeight(); row++) {
                for (int column = 0; column < width; column++) {
                    // A pixel counts as filled if any of its four bytes is non-zero, so faint
                    // anti-aliased edges count too. Bytes are read in order at four per pixel.
                    if (bytes[offset] != 0 || bytes[offset + 1] != 0 || bytes[offset + 2] != 0 || bytes[offset + 3] != 0) {
                        pixels[column, row] = PixelState.Filled;
                    }
                    offset += 4;
                }
            }
        }
        neighbourXs = new int[2];
        neighbourYs = new int[2];
        System.Collections.Generic.List<EntryListHolder2> groups;
        System.Collections.Generic.List<PointListHolder> contours;
        // Thinning goes column by column, and each removal is seen by the pixels tested after it
        // in the same pass.
        for (x = 0; x < width; x++) {
            for (y = 0; y < GetHeight(); y++) {
                if (pixels[x, y] == PixelState.Filled) {
                    bool surrounded = false;
                    // A pixel whose four orthogonal neighbours are all Filled or Removed is
                    // interior and is removed, which leaves the outline.
                    CountNeighbours(x, y, ref surrounded, PixelState.Removed, neighbourXs, neighbourYs);
                    if (surrounded) {
                        pixels[x, y] = PixelState.Removed;
                    } else if (CountNeighbours(x, y, ref surrounded, PixelState.Filled, neighbourXs, neighbourYs) == 2 && System.Math.Abs(neighbourXs[0] - neighbourXs[1]) < 2 && System.Math.Abs(neighbourYs[0] - neighbourYs[1]) < 2) {
                        pixels[x, y] = PixelState.Removed;
                    }
                }
            }
        }
        // Start and end columns in pairs, one pair for each run of columns that still holds Filled
        // pixels.
        columnRanges = GetColumnRanges();
        groups = new System.Collections.Generic.List<EntryListHolder2>(columnRanges.Count);
        // Steps through the list in pairs; a trailing unpaired entry is never used.
        for (rangeIndex = 0; rangeIndex < columnRanges.Count - 1; rangeIndex += 2) {
            contours = new System.Collections.Generic.List<PointListHolder>();
            groups.Add(new EntryListHolder2(contours));
            // Keeps tracing until FindStartPoint finds no Filled pixel left in the run.
            while (true) {
                contour = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>(GetHeight());
                FindStartPoint(columnRanges[rangeIndex], columnRanges[rangeIndex + 1], contour);
                if (contour.Count == 0) {
                    break;
                }
                TraceContour(contour);
                contours.Add(new PointListHolder(contour));
                foreach (ZenviNor.Primitives.Point3D point in contour) {
                    // Every pixel of the finished contour ends up Traced, including the start
                    // point that FindStartPoint marked Visited.
                    pixels[(int)point.X, (int)point.Y] = PixelState.Traced;
                }
            }
        }
        return new PathSimplifier(groups);
    }
    [System.Security.SecuritySafeCritical]
    private byte[] ReadPixels(RasterImage3 image) {
        // Locks the whole image read-only; the copy length is the absolute stride times the
        // height, because the stride can be negative.
        IndexRecord2 data = image.LockBits(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()), LockMode.ReadOnly, image.GetHandle());
        System.IntPtr scan0 = data.Handle();
        int length = System.Math.Abs(data.ThirdIndex()) * image.GetHeight();
        byte[] bytes = new byte[length];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bytes, 0, length);
        image.UnlockBits(data);
        return bytes;
    }
    /// <summary>
    /// Example: if only columns 3 to 5 have Filled pixels and column 6 is empty, the result is [3,
    /// 6]. A run that reaches the last column is closed with width - 1.
    /// </summary>
    private System.Collections.Generic.List<int> GetColumnRanges() {
        System.Collections.Generic.List<int> ranges = new System.Collections.Generic.List<int>(width);
        bool outside = true;
        for (int x = 0; x < width; x++) {
            bool empty = true;
            for (int y = 0; y < GetHeight(); y++) {
                if (pixels[x, y] == PixelState.Filled) {
                    empty = false;
                    break;
                }
            }
            if (outside && !empty) {
                ranges.Add(x);
                outside = false;
            } else {
                if (!outside & empty) {
                    ranges.Add(x);
                    outside = true;
                }
                if (!empty && x == width - 1) {
                    ranges.Add(x);
                }
            }
        }
        return ranges;
    }
    /// <summary>
    /// Checks the four orthogonal neighbours first, so surrounded reflects only those, then the
    /// four diagonals. The positions of the first two matches are written to neighbourXs and
    /// neighbourYs.
    /// </summary>
    private int CountNeighbours(int x, int y, ref bool surrounded, PixelState state, int[] neighbourXs, int[] neighbourYs) {
        int left = System.Math.Max(0, x - 1);
        int top = System.Math.Max(0, y - 1);
        int right = System.Math.Min(x + 1, width - 1);
        int bottom = System.Math.Min(y + 1, GetHeight() - 1);
        int count = 0;
        CountNeighbour(left, y, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(right, y, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(x, top, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(x, bottom, state, ref count, neighbourXs, neighbourYs);
        if (count == 4) {
            surrounded = true;
        }
        CountNeighbour(left, top, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(left, bottom, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(right, top, state, ref count, neighbourXs, neighbourYs);
        CountNeighbour(right, bottom, state, ref count, neighbourXs, neighbourYs);
        return count;
    }
    private void CountNeighbour(int x, int y, PixelState state, ref int count, int[] neighbourXs, int[] neighbourYs) {
        // Filled always counts, whatever state is asked for.
        if (pixels[x, y] == PixelState.Filled || pixels[x, y] == state) {
            // Only the first two matches are recorded; later ones just raise the count.
            if (count < 2) {
                neighbourXs[count] = x;
                neighbourYs[count] = y;
            }
            count = count + 1;
        }
    }
    /// <summary>
    /// Scans from column start up to but not including end, top to bottom within each column. The
    /// first Filled pixel is added and marked Visited; if there is none, contour stays empty.
    /// </summary>
    private void FindStartPoint(int start, int end, System.Collections.Generic.List<ZenviNor.Primitives.Point3D> contour) {
        for (int x = start; x < end; x++) {
            for (int y = 0; y < GetHeight(); y++) {
                if (pixels[x, y] == PixelState.Filled) {
                    contour.Add(new ZenviNor.Primitives.Point3D(x, y, 0d, 1d));
                    pixels[x, y] = PixelState.Visited;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Depth-first walk from the contour's last point through Filled 8-neighbours. Each run of
    /// forward steps becomes a branch that ends when the walk has to back up.
    /// </summary>
    private void TraceContour(System.Collections.Generic.List<ZenviNor.Primitives.Point3D> contour) {
        System.Collections.Generic.List<System.Collections.Generic.List<ZenviNor.Primitives.Point3D>> branches;
        IndexState state;
        int x, y;
        System.Collections.Generic.Stack<IndexState> stack = new System.Collections.Generic.Stack<IndexState>();
        stack.Push(new IndexState((int)contour[contour.Count - 1].X, (int)contour[contour.Count - 1].Y));
        branches = new System.Collections.Generic.List<System.Collections.Generic.List<ZenviNor.Primitives.Point3D>>();
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> branch = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        while (stack.Count != 0) {
            state = stack.Peek();
            bool found = false;
            while (state.Direction < 8) {
                x = state.Start + neighbourOffsetsX[state.Direction];
                y = state.End + neighbourOffsetsY[state.Direction];
                // Direction moves on before the test, so when this entry is resumed it goes on
                // with the next direction.
                state.Direction++;
                if (x >= 0) {
                    if (y >= 0 && x < width && y < GetHeight() && pixels[x, y] == PixelState.Filled) {
                        branch.Add(new ZenviNor.Primitives.Point3D(x, y, 0d, 1d));
                        pixels[x, y] = PixelState.Visited;
                        stack.Push(new IndexState(x, y));
                        found = true;
                        break;
                    }
                }
            }
            // A dead end pops the entry and closes the current branch, if it has points, so the
            // next forward step starts a new branch.
            if (!found) {
                stack.Pop();
                if (branch.Count > 0) {
                    branches.Add(branch);
                    branch = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
                }
            }
        }
        // With exactly two branches, as when the start lies in the middle of a stroke, the second
        // is reversed if both run the same way in x, so the two are joined with opposite x
        // directions.
        if (branches.Count == 2) {
            contour.AddRange(branches[0]);
            bool firstAscending = branches[0][0].X <= branches[0][branches[0].Count - 1].X;
            bool secondAscending = branches[1][0].X <= branches[1][branches[1].Count - 1].X;
            if (firstAscending == secondAscending) {
                branches[1].Reverse();
            }
            contour.AddRange(branches[1]);
            return;
        }
        foreach (System.Collections.Generic.List<ZenviNor.Primitives.Point3D> item in branches) {
            contour.AddRange(item);
        }
    }
}
internal sealed class Cf2FormatHandler2 : ImageHandlerBase {
    public System.Collections.Generic.List<ZenviNor.FileFormat> GetSupportedFormats() {
        return new System.Collections.Generic.List<ZenviNor.FileFormat>(){ZenviNor.FileFormat.CF2};
    }
    /// <summary>
    /// Only CF2Image instances are accepted.
    /// </summary>
    public bool CanDecode(ZenviNor.Image image) {
        return image is ZenviNor.FileFormats.CF2.CF2Image;
    }
    /// <summary>
    /// Casts without checking, so any image that CanDecode rejects makes the cast throw.
    /// </summary>
    public IRangeSet Convert(ZenviNor.Image image, int index) {
        return new Cf2ImageBounds((ZenviNor.FileFormats.CF2.CF2Image)image, index);
    }
}
internal sealed class ShiftInTerminator : NamedNodeBase {
    /// <summary>
    /// A single U+000F (shift-in) control character, used as both the name and the text form.
    /// </summary>
    public static readonly string ShiftInText = new string(new char[]{'\u000F'});
    public override string GetName() {
        return ShiftInText;
    }
    /// <summary>
    /// Visiting this node rewinds the document state.
    /// </summary>
    public override void Accept(IDocumentState state) {
        state.Rewind();
    }
    /// <summary>
    /// Always returns 0, whatever text is passed.
    /// </summary>
    public override int IndexOf(string text) {
        return 0;
    }
    public override string ToString() {
        return ShiftInText;
    }
}
