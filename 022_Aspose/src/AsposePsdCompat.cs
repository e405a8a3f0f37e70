/*
 * Fits and evaluates a natural cubic spline through integer points, allocates arrays that can
 * retry at smaller sizes under memory pressure or a set cap, builds a tree of Garmenix canvas,
 * path, glyph and raster nodes from drawing callbacks, encrypts a byte range in place with a
 * word-based block cipher, and renders a page to PDF with document info. The classes do not call
 * one another here. The only state shared across calls is ArrayHelper2's static cap and flag, and
 * each CanvcyreTra instance's current canvas, canvas stack and in-progress path. CanvcyreTra moves
 * into path mode on ClosePath, gathers figures, and hands the path to its canvas on Commit,
 * Rollback, Flush or ClipToPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Natural cubic spline: the second derivative is zero at both ends. Fit must run before Evaluate,
/// which throws until nodes exist.
/// </summary>
internal sealed class SplineInterpolator
{
    /// <summary>
    /// One entry per fitted point. Entry i holds that point and the cubic for the segment that ends
    /// at it, expanded around that point.
    /// </summary>
    private CoordinateSet[] nodes;

    public void Fit(Aspose.PSD.Point[] points)
    {
        // A repeated X would give a zero step and divide by zero below. Only duplicates are
        // rejected: points must already be in ascending X order, because the steps and the binary
        // search in Evaluate rely on that. At least two points are needed, since the writes to
        // first and alpha[0] index past the end when there are fewer.
        this.ValidatePoints(points);

        int index;
        int count = points.Length;

        this.nodes = new CoordinateSet[count];

        for (int i = 0; i < count; i++)
        {
            this.nodes[i].E = points[i].X;
            this.nodes[i].A = points[i].Y;
        }

        // The refs write straight into the array elements, so the assignment below changes the
        // stored nodes.
        ref CoordinateSet first = ref this.nodes[0];
        ref CoordinateSet last = ref this.nodes[count - 1];

        // Natural boundary conditions. Node 0's C is never touched by the back substitution, so it
        // stays zero.
        first.C = last.C = 0d;
        double[] alpha = new double[count - 1];
        double[] beta = new double[count - 1];
        alpha[0] = beta[0] = 0d;

        // Forward sweep of the tridiagonal (Thomas) solve for the C values, which act as second
        // derivatives. Each row i ends up expressed as C[i] = alpha[i]·C[i+1] + beta[i]. Example
        // for (0,0),(1,1),(2,0): at i=1 both steps are 1, diagonal=4, rightSide=6·(−1−1)=−12,
        // divisor=4, so alpha[1]=−0.25 and beta[1]=−3.
        for (int i = 1; i < count - 1; i++)
        {
            double previousStep = points[i].X - points[i - 1].X;
            double nextStep = points[i + 1].X - points[i].X;
            double lower = previousStep;
            double diagonal = 2d * (previousStep + nextStep);
            double upper = nextStep;
            double rightSide = 6d * ((points[i + 1].Y - points[i].Y) / nextStep - (points[i].Y - points[i - 1].Y) / previousStep);
            double divisor = lower * alpha[i - 1] + diagonal;
            alpha[i] = -upper / divisor;
            beta[i] = (rightSide - lower * beta[i - 1]) / divisor;
        }

        // Back substitution runs downward from the last interior node, using C[index+1], which is
        // already known; the last node's zero starts the chain. In the example, C[1] = −0.25·0 +
        // (−3) = −3.
        for (index = count - 2; index > 0; index--)
        {
            this.nodes[index].C = alpha[index] * this.nodes[index + 1].C + beta[index];
        }

        // For the segment ending at node i, D is the change in C over the step and B is the slope
        // at x_i. In the example, node 1 gets D=−3 and B=(2·(−3)+0)/6+1=0, and node 2 gets D=3 and
        // B=(0−3)/6−1=−1.5. Node 0 keeps B=D=0; it is only used at the first point, where the
        // offset is zero.
        for (int i = count - 1; i > 0; i--)
        {
            double step = points[i].X - points[i - 1].X;
            this.nodes[i].D = (this.nodes[i].C - this.nodes[i - 1].C) / step;
            this.nodes[i].B = step * (2d * this.nodes[i].C + this.nodes[i - 1].C) / 6d + (points[i].Y - points[i - 1].Y) / step;
        }
    }

    public double Evaluate(double x)
    {
        if (this.nodes == null)
            throw new ArithmeticException(StringTable.DecodeString(2109653904));

        // Clamping gives flat extrapolation: any x outside the fitted range returns the value at
        // the nearest end point.
        x = this.Clamp(x);

        int count = this.nodes.Length;
        int middle;
        double offset, curvature;

        CoordinateSet node;

        // Because of the clamp, these branches only catch x exactly at an end. The offset is then
        // zero and the result is that point's Y.
        if (x <= this.nodes[0].E)
        {
            node = this.nodes[0];
        }
        else if (x >= this.nodes[count - 1].E)
        {
            node = this.nodes[count - 1];
        }
        else
        {
            int low = 0;
            int high = count - 1;

            // Invariant: E[low] < x <= E[high]. The loop ends with high = low+1, the node whose
            // segment contains x. For x=0.5 on the three example points, middle=1 and high becomes
            // 1.
            while (low + 1 < high)
            {
                middle = low + (high - low) / 2;

                if (x <= this.nodes[middle].E)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }

            node = this.nodes[high];
        }

        // The offset is measured from the segment's right end, so it is zero or negative. The
        // result is A + B·t + C·t²/2 + D·t³/6 in nested form. For x=0.5 with node 1: t=−0.5,
        // curvature=(−1.5+0.25)·(−0.5)=0.625, and the result is 1+0.625·(−0.5)=0.6875.
        offset = x - node.E;
        curvature = (node.C * 0.5 + node.D * offset / 6d) * offset;
        return node.A + (node.B + curvature) * offset;
    }

    private void ValidatePoints(Aspose.PSD.Point[] points)
    {
        // The dictionary serves only as a set of X values already seen.
        Dictionary<int, bool> dic = new Dictionary<int, bool>();
        int count = points.Length;

        for (int i = 0; i < count; i++)
        {
            if (dic.ContainsKey(points[i].X))
            {
                throw new ArgumentException(StringTable.DecodeString(2109653900));
            }

            dic.Add(points[i].X, true);
        }
    }

    private double Clamp(double x)
    {
        int count = this.nodes.Length;

        if (x <= this.nodes[0].E)
            return this.nodes[0].E;

        if (x >= this.nodes[count - 1].E)
            return this.nodes[count - 1].E;

        return x;
    }
}

internal sealed partial class ArrayHelper2
{
    public const string ClassGuid = "fd9cb5ba-5b74-4c6f-93f3-1cce469f26f0";
    /// <summary>
    /// A value of zero or below means no cap. A positive value is compared with the element count,
    /// not bytes, by the retrying allocators.
    /// </summary>
    private static int maxAllocationSize;

    private static bool forceGarbageCollection = false;

    public static int GetMaxAllocationSize()
    {
        return maxAllocationSize;
    }

    public static void SetMaxAllocationSize(int size)
    {
        maxAllocationSize = size;
    }

    public static bool ForceGarbageCollectionForBigArrays
    {
        get { return forceGarbageCollection; }
        set { forceGarbageCollection = value; }
    }

    /// <summary>
    /// The returned array can be shorter than requested, so callers must check its Length. Zero or
    /// negative lengths throw.
    /// </summary>
    public static byte[] AllocateArray(long length)
    {
        // returns byte array with given length

        if (length <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572901), StringTable.DecodeString(2109572944));
        }

        long size = length;
        byte[] result = null;
        int divisor = 2;

        while (result == null)
        {
            try
            {
                // Exceeding the cap raises the same exception as a real allocation failure, so
                // both take the retry path. With cap 300 and length 1000, 1000 and then 500 are
                // refused, and 125 is allocated.
                if (GetMaxAllocationSize() > 0 && size > GetMaxAllocationSize())
                {
                    throw new OutOfMemoryException();
                }

                result = new byte[size];
            }
            catch (OutOfMemoryException)
            {
                // The divisor doubles after each failure, so the size shrinks faster each time:
                // 1000 becomes 500, then 125, then 15, then 1, then 0, which rethrows.
                long reduced = size / divisor;

                // This makes sure a single element is tried before giving up.
                if (size > 1 && reduced == 0)
                {
                    reduced = 1;
                }

                size = reduced;
                divisor <<= 1;

                // point where it is impossible to allocate memory
                if (size == 0)
                {
                    // Reached only after a one-element allocation failed. A positive cap can never
                    // refuse size 1.
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the byte version, a zero length is allowed and there is no retry or cap. Failure is
    /// rethrown with a message that ends in the requested length.
    /// </summary>
    public static T[] AllocateArray<T>(long length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572985), StringTable.DecodeString(2109572944));
        }

        long size = length;
        T[] result = null;

        try
        {
            result = new T[size];
        }
        catch (OutOfMemoryException)
        {
            throw new OutOfMemoryException(StringTable.DecodeString(2109572964) + length);
        }

        return result;
    }

    public static void CopyArray(Array source, Array destination, long length)
    {
        Array.Copy(source, destination, length);
    }

    public static void CopyArrayRange(Array source, long sourceIndex, Array destination, long destinationIndex, long length)
    {
        Array.Copy(source, sourceIndex, destination, destinationIndex, length);
    }

    /// <summary>
    /// Tries a plain array first and falls back to a ResizableBuffer that owns its data. Lists from
    /// here should be released through DisposeIfDisposable.
    /// </summary>
    public static IList<T> CreateList<T>(int length)
    {
        try
        {
            return new T[length];
        }
        catch (OutOfMemoryException)
        {
            ResizableBuffer<T> buffer = new ResizableBuffer<T>(length);
            buffer.SetOwnsData(true);

            return buffer;
        }
    }

    /// <summary>
    /// Plain arrays do not implement IDisposable, so this does nothing for them.
    /// </summary>
    public static void DisposeIfDisposable<T>(IList<T> list)
    {
        if (list is IDisposable)
        {
            ((IDisposable)list).Dispose();
        }
    }

    public static void CopyList<T>(IList<T> source, IList<T> destination, long length)
    {
        CopyListRange<T>(source, 0, destination, 0, length);
    }

    public static void FillList<T>(IList<T> list, T value)
    {
        FillListRange<T>(list, value, 0, list.Count);
    }

    /// <summary>
    /// Rejects a negative index or count, and any range that ends past Count. For example, Count 10
    /// with index 8 and count 3 reaches 11 and throws ArgumentException.
    /// </summary>
    private static void ValidateRange<T>(IList<T> list, int index, int count)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572853), StringTable.DecodeString(2109572832));
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572665), StringTable.DecodeString(2109572644));
        }

        if (index + count > list.Count)
        {
            throw new ArgumentException(StringTable.DecodeString(2109587014), StringTable.DecodeString(2109572679));
        }
    }

    /// <summary>
    /// The caller's variable is replaced by the backing list when it is a TiledBuffer. The result
    /// is null when the list is not a T[].
    /// </summary>
    public static T[] AsArray<T>(ref IList<T> list)
    {
        if (list is TiledBuffer<T>)
            list = ((TiledBuffer<T>)list).GetBackingList();

        return list as T[];
    }

    public static ulong SizeInBytes<T>(int count)
    {
        // The marshaled size is multiplied in long, so large counts do not overflow int. For
        // example, int with count 10 gives 40.
        return (ulong)((long)System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)) * count);
    }

    /// <summary>
    /// Same shrinking retry and cap as the byte allocator, but without a length check. Zero yields
    /// an empty array. A negative length makes the array creation throw OverflowException, which
    /// the loop does not catch.
    /// </summary>
    public static int[] AllocateIntsWithRetry(long length)
    {
        // returns int array of given length

        long size = length;
        int[] result = null;
        int divisor = 2;

        while (result == null)
        {
            try
            {
                if (GetMaxAllocationSize() > 0 && size > GetMaxAllocationSize())
                {
                    throw new OutOfMemoryException();
                }

                result = new int[size];
            }
            catch (OutOfMemoryException)
            {
                long reduced = size / divisor;

                if (size > 1 && reduced == 0)
                {
                    reduced = 1;
                }

                size = reduced;
                divisor <<= 1;

                if (size == 0)
                {
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// No cap and no retry.
    /// </summary>
    public static int[] AllocateInts(long length)
    {
        return new int[length];
    }

    /// <summary>
    /// The source is read as one byte per pixel with a row stride of width. The destination is
    /// packed at region.Width bytes per row, and the method returns whichever array holds the
    /// result.
    /// </summary>
    public static byte[] CopyRegion(byte[] source, int width, int height, byte[] destination, Aspose.PSD.Rectangle region, bool copy)
    {

        if (region.Left == 0 && region.Right == width && region.Top == 0 && region.Bottom == height)
        {
            if (copy)
            {
                int totalLength = width * height;
                Buffer.BlockCopy(source, 0, destination, 0, totalLength);
            }
            else
            {
                // Without copying, the source itself is returned and the destination argument is
                // left untouched, so the caller shares the source's storage.
                destination = source;
            }

            return destination;
        }

        // A full-width band of rows is one contiguous run, so a single block copy is enough.
        bool fullRows = region.Left == 0 && region.Right == width;

        if (fullRows)
        {
            int offset = region.Top * width;
            int length = region.Width * region.Height;
            Buffer.BlockCopy(source, offset, destination, 0, length);

            return destination;
        }

        // Example: with width 10 and a region at Left 2, Top 3, Width 4, Height 2, row 0 copies 4
        // bytes from offset 32 to 0, and row 1 copies from 42 to 4.
        int rowLength = region.Width;
        int startOffset = region.Top * width + region.Left;

        for (int row = 0; row < region.Height; row++)
        {
            int sourceOffset = startOffset + row * width;
            Buffer.BlockCopy(source, sourceOffset, destination, row * rowLength, rowLength);
        }

        return destination;
    }

    /// <summary>
    /// Probes by actually allocating the size in chunks well below the maximum array length; the
    /// chunks are dropped again before returning.
    /// </summary>
    public static bool CanAllocate(ulong size)
    {
        IList<byte[]> blocks = new List<byte[]>();
        bool result = false;

        try
        {
            while (size > 0)
            {
                ulong blockSize = size;

                // Example: 2.5 GiB is probed as two 1 GiB blocks and one 0.5 GiB block. Any
                // allocation failure leaves result false.
                if (blockSize > 1073741824)
                {
                    blockSize = 1073741824;
                }

                size -= blockSize;

                byte[] block = new byte[blockSize];
                blocks.Add(block);
            }

            result = true;
        }
        catch (OutOfMemoryException)
        {
        }
        finally
        {
            // Clearing the references lets the probe blocks be collected. Nothing here forces a
            // collection.
            if (!object.ReferenceEquals(blocks, null))
            {
                for (int i = blocks.Count - 1; i >= 0; i--)
                {
                    blocks[i] = null;
                }
                blocks = null;
            }
        }

        return result;
    }
}

/// <summary>
/// Receives drawing callbacks from DrawingContext.Render and turns them into child nodes under the
/// current canvas. Outside path mode each shape becomes its own path using the state's brushes.
/// Between ClosePath and Pause, geometry gathers into figures of currentPath instead.
/// </summary>
internal sealed class CanvcyreTra : RenderSink
{
    // Fields
    private PointF lastTextPoint;
    private readonly DrawingContext context;
    private Aspose.Rendering.GarmenixPath currentPath;
    /// <summary>
    /// Set by ClosePath and cleared by Pause. It decides whether draw calls add to figures or
    /// create standalone paths.
    /// </summary>
    private bool pathActive;
    /// <summary>
    /// The open figure being built. SetAntiAlias moves it into currentPath and clears it.
    /// </summary>
    private Aspose.Rendering.GarmenixPathFigure currentFigure;
    /// <summary>
    /// Returned by GetCanvas. It stays untransformed, and its first child carries the
    /// document-to-output scaling.
    /// </summary>
    private readonly Aspose.Rendering.GarmenixCanvas rootCanvas;
    private Aspose.Rendering.GarmenixCanvas currentCanvas;
    /// <summary>
    /// SaveCanvas pushes and RestoreCanvas pops, so the two calls must pair.
    /// </summary>
    private readonly Stack canvasStack;


    // Methods
    private CanvcyreTra(VectorDocument document, DrawingContext drawingContext, SizeF size)
    {
        this.lastTextPoint = PointF.Empty;
        this.canvasStack = new Stack();
        this.context = drawingContext;

        this.rootCanvas = new Aspose.Rendering.GarmenixCanvas();
        Aspose.Rendering.GarmenixCanvas child = new Aspose.Rendering.GarmenixCanvas();
        this.rootCanvas.AddChild(child);
        this.currentCanvas = child;

        RectangleF rectangle = document.GetBounds();
        // A zero-sized bound keeps scale 1 instead of dividing by zero. Example: bounds
        // (10,20,100,50) with size 200×100 give scale 2 on both axes.
        float scaleX = rectangle.Width != 0 ? size.Width / rectangle.Width : 1f;
        float scaleY = rectangle.Height != 0 ? size.Height / rectangle.Height : 1f;
        this.currentCanvas.SetTransform(new AffineMatrix2(scaleX, 0, 0, scaleY, 0, 0));
        // Prepending applies the translation before scaling, so the bounds' corner (10,20) maps to
        // (0,0).
        this.currentCanvas.GetTransform().Translate(-rectangle.X, -rectangle.Y, MatrixOrder.Prepend);
    }

    public static Aspose.Rendering.GarmenixCanvas CreateCanvas(byte[] data, SizeF size, FlagHolder2 flags)
    {
        return CreateCanvasFromSource(new VectorDocument(data), size, flags);
    }

    public static Aspose.Rendering.GarmenixCanvas CreateCanvasFromSource(VectorDocument document, SizeF size, FlagHolder2 flags)
    {
        // The context must exist before the sink is built, and Render drives every callback before
        // the finished root is read.
        DrawingContext definition = DrawingContext.Create(document.GetHeader());
        CanvcyreTra owner = new CanvcyreTra(document, definition, size);
        definition.Render(document, owner, flags);

        return owner.GetCanvas();
    }

    internal override void ResetCanvas()
    {
        SizeF size = this.context.GetDocument().GetDefaultSize();
        this.context.SetPageSize(size);
        this.context.GetState().SetSize(size);
    }

    internal override void DrawString(PointF point, string text)
    {
        this.AddText(point, text);
    }

    internal override void DrawStringAt(PointF point, string text)
    {
        this.AddText(point, text);
    }

    private void AddText(PointF point, string text)
    {
        // Only when the align flags ask for the current position to be updated does the text
        // position chain and advance.
        bool updatePosition = !((this.context.GetState().GetAlignFlags() & TextAlignFlags.UpdateCurrentPosition) == 0);
        PointF givenPoint = point;

        // A repeated position continues from the current point, so consecutive strings sent to the
        // same point run on horizontally.
        if (updatePosition && point == this.lastTextPoint)
        {
            point = this.context.GetCurrentPoint();
        }

        this.lastTextPoint = givenPoint;
        ShapeRenderState graphicsState = this.context.GetState();
        SizeF size = graphicsState.MeasureText(text);
        Aspose.Rendering.GarmenixGlyphs node = new Aspose.Rendering.GarmenixGlyphs(graphicsState.GetFontSpec(), graphicsState.GetStrokeStyle(), RgbColor.Black, point, text, size, (float)graphicsState.GetSpacing());
        PointF[] tempArrPoints = new[] { point };
        // The point is passed in an array and read back afterwards, so any change BuildTransform
        // makes to it becomes the glyph origin.
        node.SetTransformation(graphicsState.BuildTransform(tempArrPoints, size, node.GetFontMetrics()));
        node.SetOrigin(tempArrPoints[0]);
        // The background is added before the glyphs, so it comes first in the canvas's child
        // order.
        this.AddTextBackground(node);
        this.currentCanvas.AddChild(node);
        if (updatePosition)
        {
            // Advances by the measured width along X only.
            this.context.SetCurrentPoint(new PointF(point.X + size.Width, point.Y));
        }
    }

    internal override void DrawDot(PointF point, RgbColor color)
    {
        // A zero-length line stroked in the given color, with no fill.
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateLine(point, point);
        path.SetStroke(new StrokeStyle(color));
        this.AddPath(path, path.GetStroke(), (BrushBase)null);
    }

    internal override void DrawLine(PointF point)
    {
        // In path mode the segment from the current point joins the open figure. Neither branch
        // moves the current point.
        if (this.pathActive)
        {
            this.EnsureFigure();
            this.currentFigure.AddLines(new PointF[] { this.context.GetCurrentPoint(), point });
        }
        else
        {
            Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateLine(this.context.GetCurrentPoint(), point);
            this.AddPath(path, true, false);
        }
    }

    internal override void Stroke(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateRectangle(rectangle);
        this.AddPath(path, true, true);
    }

    internal void AddRectangle(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateRectangle(rectangle);
        this.AddPath(path, true, false);
    }

    /// <summary>
    /// Fill only, with the state's fill brush. Begin differs by replacing that brush with a solid
    /// brush built from the fill style.
    /// </summary>
    internal override void Reset(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateRectangle(rectangle);
        this.AddPath(path, false, true);
    }

    internal override void Begin(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.CreateRectangle(rectangle);
        this.AddPath(path, false, true, true);
    }

    internal override void DrawImage(RectangleRegionReader region, StrokeStyle stroke, BrushBase brush)
    {
        // Uses the stroke and brush passed in rather than the state's brushes, with one figure per
        // region rectangle.
        Aspose.Rendering.GarmenixPath node = new Aspose.Rendering.GarmenixPath();
        for (int i = 0; i < region.GetRectangles().Count; i++)
        {
            node.AddChild(Aspose.Rendering.GarmenixPathFigure.FromRectangle(region.GetRectangles()[i]));
        }
        this.AddPath(node, stroke, brush);
    }

    internal override void DrawPolygon(PointF[] points)
    {
        if (points.Length > 0)
        {
            // The figure is not closed here, so later polygon or line calls extend the same
            // figure.
            if (this.pathActive)
            {
                this.EnsureFigure();
                this.currentFigure.AddLines(points);
            }
            else
            {
                Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(points, false);
                this.AddPath(path, true, false);
            }
        }
    }

    internal override void DrawLines(PointF[] points)
    {
        if (points.Length > 0)
        {
            if (this.pathActive)
            {
                this.EnsureFigure();
                this.currentFigure.AddBeziers(points);
            }
            else
            {
                Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(points);
                this.AddPath(path, true, false);
            }
        }
    }

    internal override void DrawPaths(PointF[][] polygons)
    {
        if (polygons != null)
        {
            if (this.pathActive)
            {
                // Each polygon is closed off as an open figure before the next one starts.
                foreach (PointF[] polygon in polygons)
                {
                    this.EnsureFigure();
                    this.currentFigure.AddLines(polygon);
                    this.SetAntiAlias(false);
                }
            }
            else
            {
                Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(polygons, false);
                this.AddPath(path, true, false);
            }
        }
    }

    internal override void DrawCurve(PointF[] points)
    {
        if (points.Length > 0)
        {
            if (this.pathActive)
            {
                // Unlike DrawPolygon, the figure is closed right away.
                this.EnsureFigure();
                this.currentFigure.AddLines(points);
                this.SetAntiAlias(true);
            }
            else
            {
                Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(points, true);
                this.AddPath(path, true, true);
            }
        }
    }

    internal void AddFilledPolygon(PointF[] points)
    {
        if (points.Length > 0)
        {
            Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(points, true);
            this.AddPath(path, false, true);
        }
    }

    internal void AddStrokedPolygon(PointF[] points)
    {
        if (points.Length > 0)
        {
            Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(points, true);
            this.AddPath(path, true, false);
        }
    }

    internal override void FillPaths(PointF[][] polygons)
    {
        if (polygons.Length > 0)
        {
            if (this.pathActive)
            {
                // Each polygon becomes its own closed figure.
                foreach (PointF[] polygon in polygons)
                {
                    this.EnsureFigure();
                    this.currentFigure.AddLines(polygon);
                    this.SetAntiAlias(true);
                }
            }
            else
            {
                Aspose.Rendering.GarmenixPath path = PathBuilder2.CreatePath(polygons, true);
                this.AddPath(path, true, true);
            }
        }
    }

    internal override void DrawArc(RectangleF rectangle, PointF start, PointF end)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateArcPath(rectangle, start, end);
        this.AddPath(path, true, false);
    }

    internal override void FillEllipse(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateEllipsePath(rectangle);
        this.AddPath(path, true, true);
    }

    internal void StrokeEllipse(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateEllipsePath(rectangle);
        this.AddPath(path, true, false);
    }

    internal void FillEllipseNoStroke(RectangleF rectangle)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateEllipsePath(rectangle);
        this.AddPath(path, false, true);
    }

    internal override void FillArc(RectangleF rectangle, PointF start, PointF end)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateChordPath(rectangle, start, end);
        this.AddPath(path, true, true);
    }

    internal void StrokeArc(RectangleF rectangle, float startAngle, float sweepAngle)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateChordPath(rectangle, startAngle, sweepAngle);
        this.AddPath(path, true, false);
    }

    internal override void DrawPie(RectangleF rectangle, PointF start, PointF end)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateSectorPath(rectangle, start, end);
        this.AddPath(path, true, true);
    }

    internal override void DrawRoundRect(RectangleF rectangle, SizeF corner)
    {
        Aspose.Rendering.GarmenixPath path = PathBuilder2.CreateRoundedRectanglePath(rectangle, corner);
        this.AddPath(path, true, true);
    }

    internal override void DrawBitmap(RectangleF source, RectangleF destination, byte[] data)
    {
        Aspose.Rendering.GarmenixCanvas node = new Aspose.Rendering.GarmenixCanvas();
        PointF location = new PointF(destination.Left, destination.Top);
        SizeF size = new SizeF(destination.Width, destination.Height);
        RasterNode raster = new RasterNode(location, size, data);
        node.AddChild(raster);
        node.SetTransform(this.context.GetState().GetTransform().Clone());
        this.currentCanvas.AddChild(node);
    }

    internal override void DrawTransformedImage(RectangleF source, RectangleF destination, AffineMatrix2 matrix, RgbColor color, BlendMode2 blendMode, byte[] data)
    {
        Aspose.Rendering.GarmenixCanvas node = new Aspose.Rendering.GarmenixCanvas();
        PointF location = new PointF(destination.Left, destination.Top);
        SizeF size = new SizeF(destination.Width, destination.Height);
        RasterNode raster = new RasterNode(location, size, data);
        node.AddChild(raster);
        node.SetTransform(this.context.GetState().GetTransform().Clone());
        node.GetTransform().Multiply(matrix, MatrixOrder.Prepend);
        this.currentCanvas.AddChild(node);
    }

    private void AddPath(Aspose.Rendering.GarmenixPath path, bool useStroke, bool useFill)
    {
        this.AddPath(path, useStroke, useFill, false);
    }

    /// <summary>
    /// The stroke comes from the state's stroke brush and the fill from its text brush, each only
    /// when requested.
    /// </summary>
    private void AddPath(Aspose.Rendering.GarmenixPath path, bool useStroke, bool useFill, bool useSolidFill)
    {
        ShapeRenderState graphstate = this.context.GetState();
        StrokeStyle stroke = useStroke ? graphstate.GetStrokeBrush() : null;
        BrushBase fill = useFill ? graphstate.GetTextBrush() : null;

        // The solid fill only replaces an existing fill; if there is no fill brush, the path stays
        // unfilled.
        if (useSolidFill && fill != null)
            fill = new SolidFillBrush(graphstate.GetFillStyle());

        this.AddPath(path, stroke, fill);
    }

    private void AddPath(Aspose.Rendering.GarmenixPath path, StrokeStyle stroke, BrushBase fill)
    {
        // A path with neither stroke nor fill is dropped and never reaches the canvas.
        if (stroke != null || fill != null)
        {
            path.SetStroke(stroke);
            path.SetFill(fill);
            ShapeRenderState state = this.context.GetState();
            path.SetFillMode(DrawingContext.ToFillMode(state.GetPathMode()));
            // The transform is cloned so that later changes to the state do not move paths already
            // added.
            path.SetTransform(state.GetTransform().Clone());
            this.currentCanvas.AddChild(path);
        }
    }

    internal override void ClipToRegion(ClipRegionInfo region)
    {
        // Only refreshes the fill mode of the path under construction; outside path mode nothing
        // changes.
        if (this.pathActive)
        {
            this.currentPath.SetFillMode(DrawingContext.ToFillMode(this.context.GetState().GetPathMode()));
        }
    }

    private void AddTextBackground(Aspose.Rendering.GarmenixGlyphs glyphs)
    {
        // A rectangle the size of the glyph block, filled with the state's fill style. It is
        // shifted up by the font ascent ahead of the glyph transform.
        RectangleF bounds = new RectangleF(glyphs.GetOrigin(), glyphs.GetSize());
        Aspose.Rendering.GarmenixPath item = Aspose.Rendering.GarmenixPath.CreateRectangle(bounds);
        item.SetFill(new SolidFillBrush(this.context.GetState().GetFillStyle()));
        item.SetTransform(glyphs.GetTransform().Clone());
        item.GetTransform().Translate(0, -glyphs.GetFontMetrics().GetAscent(), MatrixOrder.Prepend);
        this.currentCanvas.AddChild(item);
    }

    internal Aspose.Rendering.GarmenixCanvas GetCanvas()
    {
        return this.rootCanvas;
    }

    private void EnsureFigure()
    {
        if (this.currentFigure == null)
        {
            this.currentFigure = new Aspose.Rendering.GarmenixPathFigure();
        }
    }

    internal override void Resume()
    {
        this.SetAntiAlias(true);
    }

    /// <summary>
    /// Starts a fresh path and enters path mode. Any path not yet appended is discarded.
    /// </summary>
    internal override void ClosePath()
    {
        this.pathActive = true;
        this.currentPath = new Aspose.Rendering.GarmenixPath();
    }

    /// <summary>
    /// Order matters: the open figure is closed first, then the transform is captured, which only
    /// works while pathActive is still true, and only then does path mode end.
    /// </summary>
    internal override void Pause()
    {
        this.SetAntiAlias(false);
        this.EnsurePathTransform();
        this.pathActive = false;
    }


    internal override void ClearPath()
    {
        this.EnsurePathTransform();
    }

    /// <summary>
    /// The state transform is captured only once per path, the first time this runs in path mode.
    /// Later state changes do not affect that path.
    /// </summary>
    private void EnsurePathTransform()
    {
        if (this.pathActive && this.currentPath.GetTransform() == null)
        {
            this.currentPath.SetTransform(this.context.GetState().GetTransform().Clone());
        }
    }

    /// <summary>
    /// Closes the open figure if the argument is true, otherwise leaves it open, then moves it into
    /// currentPath. A figure can only exist after ClosePath has created currentPath.
    /// </summary>
    public override void SetAntiAlias(bool closed)
    {
        if (this.currentFigure != null)
        {
            this.currentFigure.Close(closed);
            this.currentPath.AddChild(this.currentFigure);
            this.currentFigure = null;
        }
    }

    /// <summary>
    /// Fills the path with the text brush after closing its last figure. Nothing happens without a
    /// path or a brush.
    /// </summary>
    internal override void Commit()
    {
        BrushBase fill = this.context.GetState().GetTextBrush();
        if (this.currentPath != null && fill != null)
        {
            this.SetAntiAlias(true);
            this.currentPath.SetFill(fill);
            this.AppendCurrentPath();
        }
    }

    /// <summary>
    /// Strokes the path, leaving its last figure open.
    /// </summary>
    internal override void Rollback()
    {
        StrokeStyle stroke = this.context.GetState().GetStrokeBrush();
        if (this.currentPath != null && stroke != null)
        {
            this.SetAntiAlias(false);
            this.currentPath.SetStroke(stroke);
            this.AppendCurrentPath();
        }
    }

    /// <summary>
    /// Applies both brushes; either may be null as long as one is set.
    /// </summary>
    internal override void Flush()
    {
        BrushBase fill = this.context.GetState().GetTextBrush();
        StrokeStyle stroke = this.context.GetState().GetStrokeBrush();
        if (this.currentPath != null && (fill != null || stroke != null))
        {
            this.SetAntiAlias(false);
            this.currentPath.SetFill(fill);
            this.currentPath.SetStroke(stroke);
            this.AppendCurrentPath();
        }
    }

    /// <summary>
    /// Clearing currentPath makes later Commit, Rollback, Flush and ClipToPath calls do nothing
    /// until ClosePath starts a new path.
    /// </summary>
    private void AppendCurrentPath()
    {
        this.currentCanvas.AddChild(this.currentPath);
        this.currentPath = null;
    }

    /// <summary>
    /// The path becomes the current canvas's clip instead of visible content.
    /// </summary>
    internal override void ClipToPath(ClipPathInfo path)
    {
        if (this.currentPath != null)
        {
            this.SetAntiAlias(true);
            this.ApplyClip(this.currentPath);
            this.currentPath = null;
        }
    }

    /// <summary>
    /// The saved canvas stays the parent, and drawing continues in a new child until RestoreCanvas.
    /// </summary>
    internal override void SaveCanvas()
    {
        this.canvasStack.Push(this.currentCanvas);
        Aspose.Rendering.GarmenixCanvas node = new Aspose.Rendering.GarmenixCanvas();
        this.currentCanvas.AddChild(node);
        this.currentCanvas = node;
    }

    internal override void IntersectClip(RectangleF rectangle)
    {
        // Content drawn so far keeps the old clip. The changed region is turned into a clip later,
        // by EnsureClip on the new canvas.
        this.CommitClipState();
        this.context.GetState().GetClipRegion().Intersect(rectangle);
    }

    internal override void ExcludeClip(RectangleF rectangle)
    {
        this.CommitClipState();
        this.context.GetState().GetClipRegion().Exclude(rectangle);
    }

    internal override void CommitClipState()
    {
        this.EnsureClip();
        this.PushClipCanvas();
    }

    /// <summary>
    /// Turns any pending clip region into a clip on the canvas being left, then returns to the
    /// saved one. Popping an empty stack throws InvalidOperationException.
    /// </summary>
    internal override void RestoreCanvas()
    {
        this.EnsureClip();
        this.currentCanvas = (Aspose.Rendering.GarmenixCanvas)this.canvasStack.Pop();
    }

    /// <summary>
    /// Bakes the path's transform into its geometry and clears it, so the clip path carries no
    /// transform of its own.
    /// </summary>
    private void ApplyClip(Aspose.Rendering.GarmenixPath path)
    {
        if (path.GetTransform() != null)
        {
            path.Transform(path.GetTransform());
            path.SetTransform(null);
        }
        this.currentCanvas.SetClipPath(path);
    }

    private void EnsureClip()
    {
        ShapeRenderState graphicsState = this.context.GetState();
        // Builds a clip from the state's region only when the canvas has no clip or an empty one,
        // so an existing clip is kept.
        if (graphicsState.HasClipRegion() && (this.currentCanvas.GetClipPath() == null || this.currentCanvas.GetClipPath().GetChildCount() == 0))
        {
            Aspose.Rendering.GarmenixPath node = RegionConverter.ToPath(graphicsState.GetClipRegion());
            this.ApplyClip(node);
        }
    }

    /// <summary>
    /// The new canvas gets the current canvas's transform and becomes a sibling under the same
    /// parent; it is added only when there is a parent.
    /// </summary>
    private void PushClipCanvas()
    {
        Aspose.Rendering.GarmenixCanvas node = new Aspose.Rendering.GarmenixCanvas();
        Aspose.Rendering.GarmenixCompositeNode garmenixCompositeNode = (Aspose.Rendering.GarmenixCompositeNode)this.currentCanvas.GetParent();
        node.SetTransform(this.currentCanvas.GetTransform());
        if (garmenixCompositeNode != null)
        {
            garmenixCompositeNode.AddChild(node);
        }
        this.currentCanvas = node;
    }
}

/// <summary>
/// Encrypts a byte range in place as little-endian 32-bit words under a key of up to 16 bytes.
/// Encrypt converts the bytes to words, runs the rounds and writes the words back.
/// </summary>
internal static class XxteaCipher
{
    // Methods
    private static uint Mix(uint sum, uint y, uint z, int position, uint keyOffset, uint[] key)
    {
        // Mixes each word with its two neighbours (y next, z previous), the round sum and a key
        // word picked by position and keyOffset.
        return ((((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key[(position & 3) ^ keyOffset] ^ z)));
    }

    public static void Encrypt(byte[] data, int offset, int length, byte[] key)
    {
        if (data.Length == 0 || data.Length == 0)
        {
            return;
        }
        // The range must fit inside data, be a whole number of words and hold at least two words,
        // which EncryptBlock needs.
        if (offset + length > data.Length || length % 4 != 0 || length < 8)
        {
            throw new ArgumentException(StringTable.DecodeString(2109500349));
        }
        if ((key == null) || (key.Length > 0x10))
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109500328));
        }
        uint[] values = new uint[length / 4];
        XxteaCipher.ToUInt32Array(data, offset, length, values, 0);
        // A shorter key leaves the remaining key words zero. Key bytes past the last multiple of
        // four are ignored.
        uint[] keyValues = new uint[4];
        XxteaCipher.ToUInt32Array(key, 0, key.Length, keyValues, 0);
        XxteaCipher.EncryptBlock(values, keyValues);
        XxteaCipher.ToByteArray(values, 0, values.Length, data, offset);
    }

    private static void EncryptBlock(uint[] values, uint[] key)
    {
        int position;
        int last = values.Length - 1;

        if (last >= 1)
        {
            uint sum;
            uint z = values[last];
            sum = 0;
            uint y;
            uint mixed;
            // Fewer words get more rounds. Two words give 6+26=32 rounds, and four words give
            // 6+13=19.
            int rounds = 6 + (52 / (last + 1));
            while (rounds-- > 0)
            {
                sum += 0x9e3779b9;
                // keyOffset changes with the sum, so the key word chosen for a given position
                // differs from round to round.
                uint keyOffset = (sum >> 2) & 3;
                for (position = 0; position < last; position++)
                {
                    y = values[position + 1];
                    mixed = values[position] += XxteaCipher.Mix(sum, y, z, position, keyOffset, key);
                    z = mixed;
                }
                y = values[0];
                // The last word wraps around, mixing with the first word. At this point position
                // equals last.
                mixed = values[last] += XxteaCipher.Mix(sum, y, z, position, keyOffset, key);
                z = mixed;
            }
        }
    }

    private static uint[] ToUInt32Array(byte[] source, int offset, int length, uint[] destination, int destinationIndex)
    {
        if ((offset + length) > source.Length)
        {
            throw new ArgumentException();
        }
        int count = length / 4;
        if ((destinationIndex + count) > destination.Length)
        {
            throw new ArgumentException();
        }
        int end = offset + count * 4;
        int j = offset;
        while (j < end)
        {
            // Little-endian: bytes 01 02 03 04 give 0x04030201. Trailing bytes beyond a multiple
            // of four are skipped.
            destination[(destinationIndex + ((j - offset) / 4))] = ((((source[j] | ((uint)source[j + 1] << 8)) | ((uint)source[j + 2] << 0x10)) | ((uint)source[j + 3] << 0x18)));
            j += 4;
        }
        return destination;
    }

    private static void ToByteArray(uint[] source, int offset, int count, byte[] destination, int destinationIndex)
    {
        if ((offset + count) > source.Length)
        {
            throw new ArgumentException();
        }
        int length = count * 4;
        if ((destinationIndex + length) > destination.Length)
        {
            throw new ArgumentException();
        }
        int end = destinationIndex + length;
        int j = destinationIndex;
        while (j < end)
        {
            // The reverse of ToUInt32Array, writing the low byte first.
            uint value = source[((j - destinationIndex) / 4) + offset];
            destination[j] = (byte) value;
            destination[j + 1] = (byte) (value >> 8);
            destination[j + 2] = (byte) (value >> 0x10);
            destination[j + 3] = (byte) (value >> 0x18);
            j += 4;
        }
    }
}

internal sealed class PdfExporter
{
    // Methods
    public void Export(Aspose.Rendering.GarmenixPage page, Stream stream, Aspose.PSD.ImageOptionsBase options)
    {
        Aspose.PSD.ImageOptions.PdfOptions pdfOptions = options as Aspose.PSD.ImageOptions.PdfOptions;
        // Only PdfOptions are accepted; any other options type throws NotSupportedException.
        if (pdfOptions == null)
        {
            throw new NotSupportedException(StringTable.DecodeString(2109496180) + typeof(Aspose.PSD.ImageOptions.PdfOptions).Name + StringTable.DecodeString(2109496174));
        }

        IExportOptions pdfOptions2 = PdfOptionsConverter.ToCoreSettings(pdfOptions);
        // The page is rendered into the stream through the converted settings before any document
        // info is set.
        RenderVisitor pdfDocument = new RenderVisitor(stream, pdfOptions2);
        pdfDocument.VisitNode(page);
        // Creator and producer come from fixed strings, and the creation time is the local current
        // time. The remaining fields are copied from the options' PdfDocumentInfo.
        pdfDocument.Output().GetDocumentInfo().SetCreator(StringTable.DecodeString(2109495941));
        pdfDocument.Output().GetDocumentInfo().SetCreationDate(DateTime.Now);
        pdfDocument.Output().GetDocumentInfo().SetProducer(StringTable.DecodeString(2109495999));
        pdfDocument.Output().GetDocumentInfo().SetAuthor(pdfOptions.PdfDocumentInfo.Author);
        pdfDocument.Output().GetDocumentInfo().SetKeywords(pdfOptions.PdfDocumentInfo.Keywords);
        pdfDocument.Output().GetDocumentInfo().SetSubject(pdfOptions.PdfDocumentInfo.Subject);
        pdfDocument.Output().GetDocumentInfo().SetTitle(pdfOptions.PdfDocumentInfo.Title);
        // FinishOutput runs last, after every document info field has been set.
        pdfDocument.FinishOutput();
    }
}
