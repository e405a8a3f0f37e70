/*
 * Three unrelated adapters wrap underlying engine objects. A WebP frame wrapper encodes its frame
 * into a rewound memory stream and records both the encoded size and the source size. A grid of
 * cubic curve rows converts itself into a three-point path by handing its point storage over. A
 * text-segment item forwards text and indent accessors to a wrapped segment and can clone itself.
 * The classes share no state.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Webp;
using SelneNo.ImageOptions;
using DraneZo.Text;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Pdf.Settings;
using GalnoRas.Comparison.Result;
using PointF = System.Drawing.PointF;

#pragma warning disable 1591

internal sealed class WebPFrameWrapper : IImageFrame
{
    /// <summary>
    /// Set once by the constructor and returned by Width().
    /// </summary>
    private int frameNumber;
    /// <summary>
    /// The frame
    /// </summary>
    internal WebPFrameBlock frameBlock;
    /// <summary>
    /// Zero until Export runs; after that it holds the byte length of the most recent export, so
    /// Length() reflects whichever options were used last.
    /// </summary>
    private long encodedLength;
    /// <summary>
    /// Zero until Dispose6 captures the container's data stream length just before the frame block
    /// is released; Position() reads it back.
    /// </summary>
    private long sourceLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="WebPFrameWrapper"/> class.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <param name="frameNumber">The frame number.</param>
    public WebPFrameWrapper(WebPFrameBlock frame, int frameNumber)
    {
        frameBlock = frame;
        SetEncodedLength(0L);
        SetSourceLength(0L);
        SetFrameNumber(frameNumber);
    }

    public int Width()
    {
        return this.frameNumber;
    }

    private void SetFrameNumber(int value)
    {
        frameNumber = value;
    }

    public int Height()
    {
        // Dispose6 sets frameBlock to null, so after release these getters return 0 instead of
        // reading a released frame.
        if (frameBlock == null)
            return 0;
        return frameBlock.Width;
    }

    public int ImageHeight()
    {
        if (frameBlock == null)
            return 0;
        return frameBlock.Height;
    }

    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    /// <value>
    /// The bits per pixel.
    /// </value>
    public int Y()
    {
        if (frameBlock == null)
            return 0;

        return frameBlock.BitsPerPixel;
    }

    /// <summary>
    /// Gets the file format.
    /// </summary>
    /// <value>
    /// The file format.
    /// </value>
    public FileFormat Format()
    {
        // After Dispose6 this reports Png rather than the frame's own format.
        if (frameBlock == null)
            return FileFormat.Png;
        return frameBlock.FileFormat;
    }

    /// <summary>
    /// Gets the size in bytes of the frame.
    /// </summary>
    /// <value>A size in bytes.</value>
    public long Length()
    {
        return this.encodedLength;
    }

    internal void SetEncodedLength(long value)
    {
        encodedLength = value;
    }

    /// <summary>
    /// Gets original size frame.
    /// </summary>
    /// <value>The original size.</value>
    public long Position()
    {
        return this.sourceLength;
    }

    internal void SetSourceLength(long value)
    {
        sourceLength = value;
    }

    public Stream Data()
    {
        // Encodes as PNG with default options each time; because it goes through Export, it also
        // overwrites the encoded length.
        return Export(new PngOptions());
    }

    /// <summary>
    /// Converts to stream.
    /// </summary>
    /// <param name="imageOptions">The image options.</param>
    /// <returns>
    /// Converted frame stream.
    /// </returns>
    public Stream Export(ImageOptionsBase imageOptions)
    {
        Stream stream = new MemoryStream();
        // Flags the frame block through the shared ConfigVerifier instance before saving.
        TypeCache<ConfigVerifier>.GetOrCreate().SetValue(frameBlock, true);
        frameBlock.Save(stream, imageOptions);
        // The length is taken before rewinding, so it counts every byte that Save wrote.
        SetEncodedLength(stream.Length);
        // Rewinds so the caller reads from the first byte; the caller owns the returned stream and
        // must dispose it.
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// Releases the frame.
    /// </summary>
    public void Dispose6()
    {
        // The source length must be read first, because the container can no longer be reached
        // once the block is disposed and cleared.
        if (frameBlock != null)
            SetSourceLength(frameBlock.Container.DataStreamContainer.Length);
        frameBlock?.Dispose();
        frameBlock = null;
    }
}

/// <summary>
/// Each row holds one cubic segment as four points: column 0 is the start, columns 1 and 2 are the
/// controls, and column 3 is the end.
/// </summary>
[CodecMarker]
internal sealed class CurveSegment : PixelGrid
{
    public void SetAllPoints(PointF start, PointF control1, PointF control2, PointF end)
    {
        Append(start);
        Append(control1);
        Append(control2);
        Append(end);
    }

    public void SetAllPoints(int index, PointF start, PointF control1, PointF control2, PointF end)
    {
        // An index equal to the current row count appends a new row; any other index overwrites
        // columns 0 to 3 of an existing row.
        if (index == GetRowCount())
        {
            SetAllPoints(start, control1, control2, end);
            return;
        }
        SetAt(index, 0, start);
        SetAt(index, 1, control1);
        SetAt(index, 2, control2);
        SetAt(index, 3, end);
    }

    public void SetStartPoint(int index, PointF point)
    {
        SetAt(index, 0, point);
    }

    public void SetControlPoint1(int index, PointF point)
    {
        SetAt(index, 1, point);
    }

    public void SetControlPoint2(int index, PointF point)
    {
        SetAt(index, 2, point);
    }

    public void SetEndPoint(int index, PointF point)
    {
        SetAt(index, 3, point);
    }

    public PointF GetStartPoint(int index)
    {
        return GetAt(index, 0);
    }

    public PointF GetControlPoint1(int index)
    {
        return GetAt(index, 1);
    }

    public PointF GetControlPoint2(int index)
    {
        return GetAt(index, 2);
    }

    public PointF GetEndPoint(int index)
    {
        return GetAt(index, 3);
    }

    internal BezierPath ToPath()
    {
        BezierPath path = new BezierPath();
        PointFList pathStorage = GetStorage(path);
        PointFList points = GetStorage(this);
        // The path takes over this grid's point list, so the loop below rewrites points in that
        // shared list rather than copying them into separate storage; the path's own former list
        // is kept so it can be handed back to this grid.
        SetStorage(path, points);
        for (int i = 0; i < GetRowCount(); i++)
        {
            path.SetFirstPoint(i, GetStartPoint(i));
            // The two control points collapse into their midpoint, so each four-point row becomes
            // three points; for example, controls (0,0) and (4,2) give (2,1).
            path.SetSecondPoint(i, CurveMath.Midpoint(GetControlPoint1(i), GetControlPoint2(i)));
            path.SetThirdPoint(i, GetEndPoint(i));
        }

        // Entries past the converted rows are trimmed; for example, two rows with a path reporting
        // three columns keep 6 of the 8 points and remove 2.
        int used = GetRowCount() * GetColumnCount(path);
        points.RemoveRange(used, points.GetCount() - used);
        // This grid then receives the path's former list, so after ToPath the converted points
        // belong only to the returned path.
        SetStorage(this, pathStorage);
        return path;
    }
}

internal sealed class TextSegmentItem : StyleChangeBase
{
    private readonly TextSegment segment;
    private ChangeType changeType;
    private ShapeStyleBase layout;
    private int depth;
    private StyleChangeInfo[] styleChanges;

    internal TextSegmentItem(TextSegment textSegment)
    {
        segment = textSegment;
        // The layout is built from the segment rectangle's lower-left corner plus its width and
        // height.
        SetLayout(new Quad(segment.Rectangle.LLX, segment.Rectangle.LLY, segment.Rectangle.Width, segment.Rectangle.Height));
        base.SetFormatting(new ComparisonTextState(textSegment.TextState));
    }

    internal TextSegmentItem(string text)
    {
        // Only the text is set; change type, layout, formatting, depth and style changes keep
        // their defaults.
        segment = new TextSegment(text);
    }

    internal TextSegmentItem(ChangeType type, ITextRunFormat format, string text, StyleChangeInfo[] styleChangeInfo)
    {
        // A new segment is created here, and Caption below stores the text in it.
        segment = new TextSegment();
        SetChangeType(type);
        Caption(text);
        base.SetFormatting((ComparisonStateBase)format);
        SetStyleChanges(styleChangeInfo);
    }

    internal override string Caption()
    {
        return this.segment.Text;
    }

    internal override void Caption(string value)
    {
        segment.Text = value;
    }

    /// <summary>
    /// The value is stored as the segment's horizontal indent and is read back by GetXIndent.
    /// </summary>
    internal override void Opacity(double value)
    {
        segment.Position.XIndent = value;
    }

    internal override double GetXIndent()
    {
        return this.segment.Position.XIndent;
    }

    internal override void SetYIndent(double value)
    {
        segment.Position.YIndent = value;
    }

    internal override double GetYIndent()
    {
        return this.segment.Position.YIndent;
    }

    /// <summary>
    /// Returns a string that represents the current element.
    /// </summary>
    /// <returns>The string.</returns>
    public override string GetElementKind()
    {
        return "TextSegment";
    }

    public override ChangeType GetChangeType()
    {
        return this.changeType;
    }

    public override void SetChangeType(ChangeType value)
    {
        changeType = value;
    }

    public sealed override ShapeStyleBase GetLayout()
    {
        return this.layout;
    }

    public sealed override void SetLayout(ShapeStyleBase value)
    {
        layout = value;
    }

    public override int GetDepth()
    {
        return this.depth;
    }

    public override void SetDepth(int value)
    {
        depth = value;
    }

    public override StyleChangeInfo[] GetStyleChanges()
    {
        return this.styleChanges;
    }

    public override void SetStyleChanges(StyleChangeInfo[] value)
    {
        styleChanges = value;
    }

    internal override object Tag()
    {
        // The copy is rebuilt from change type, formatting, text and style changes, then receives
        // layout and depth. Indents live on the segment, which the constructor creates anew, so
        // they are not carried over.
        TextSegmentItem copy = new TextSegmentItem(GetChangeType(), GetFormatting() as ITextRunFormat, Caption(), GetStyleChanges());
        copy.SetLayout(GetLayout());
        copy.SetDepth(GetDepth());
        return copy;
    }
}
