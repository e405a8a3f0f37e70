/*
 * Render-tree node for a placed raster or metafile image. It keeps encoded image bytes with
 * position, size, color profile, mask, effects and two mode fields. Static helpers build nodes
 * from files, streams or pixel arrays and make masked or stripped copies. Resolve returns the node
 * itself for bitmap formats. WMF and EMF data becomes either a resized raster copy or drawing sent
 * to a visitor, and any other format loses its image data. Copies are member-wise clones, so
 * reference fields such as mask and effects are shared with the original.
 */
using System;
using Aspose.Rendering;
using S = System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.IO;

internal sealed class RasterNode : GarmenixNode {
    /// <summary>
    /// Runs the four-argument constructor with no profile, then sets tag SourceCopy. The other
    /// constructors leave the tag at its default.
    /// </summary>
    public RasterNode(S.PointF position, S.SizeF size, byte[] data) : this(position, size, data, null) {
        this.SetTag(BlendMode2.SourceCopy);
    }
    private byte[] imageData;
    private S.PointF position = S.PointF.Empty;
    private S.SizeF size = S.SizeF.Empty;
    private RelativeBounds colorProfile;
    /// <summary>
    /// Leaves imageData null until SetImageData or SetPixels fills it.
    /// </summary>
    public RasterNode(S.PointF position, S.SizeF size) {
        this.position = position;
        this.size = size;
        colorProfile = null;
    }
    public RasterNode(S.PointF position, S.SizeF size, byte[] data, RelativeBounds profile, ColorRange range) : this(position, size, data, profile) {
        effects = range;
    }
    public RasterNode(S.PointF position, S.SizeF size, byte[] data, RelativeBounds profile) {
        this.position = position;
        this.size = size;
        colorProfile = profile;
        // Incoming bytes pass through BitMatrix.ldn and its result is what gets stored. SetPixels
        // makes the same call for BMP output.
        imageData = BitMatrix.ldn(data);
    }
    public S.PointF GetPosition() {
        return position;
    }
    public void SetPosition(S.PointF value) {
        position = value;
    }
    public S.SizeF Size() {
        return size;
    }
    public void SetSize(S.SizeF value) {
        size = value;
    }
    public S.RectangleF Bounds() {
        return new S.RectangleF(position, size);
    }
    public byte[] ImageData() {
        return imageData;
    }
    public void SetImageData(byte[] value) {
        imageData = value;
    }
    /// <summary>
    /// The format is detected from the current bytes on every call rather than stored, so it
    /// follows SetImageData and SetPixels.
    /// </summary>
    public CompressionKind Format() {
        return ImageFileHelper.DetectFormat(imageData);
    }
    public RelativeBounds ColorProfile() {
        return colorProfile;
    }
    public void SetColorProfile(RelativeBounds value) {
        colorProfile = value;
    }
    private JumpLink mask;
    public JumpLink Mask() {
        return mask;
    }
    public void SetMask(JumpLink value) {
        mask = value;
    }
    private ColorRange effects;
    public ColorRange Effects() {
        return effects;
    }
    public void SetEffects(ColorRange value) {
        effects = value;
    }
    private BlockKind3 blendMode;
    public BlockKind3 BlendMode() {
        return blendMode;
    }
    public void SetBlendMode(BlockKind3 value) {
        blendMode = value;
    }
    private BlendMode2 tag;
    public BlendMode2 Tag() {
        return tag;
    }
    public void SetTag(BlendMode2 value) {
        tag = value;
    }
    /// <summary>
    /// Member-wise copy whose image data is replaced by StringUtil.aiaf() and whose profile is
    /// cleared. Position, size, mask, effects and modes are kept.
    /// </summary>
    public static RasterNode CreateStripped(RasterNode node) {
        RasterNode copy = node.CloneNode();
        copy.SetImageData(StringUtil.aiaf());
        copy.SetColorProfile(null);
        return copy;
    }
    /// <summary>
    /// Paints the brush over a bitmap the size of the decoded image. It then clears the alpha of
    /// pixels whose mask byte is zero, or nonzero when invert is set. The result comes back as a
    /// new node holding PNG bytes.
    /// </summary>
    public static RasterNode ApplyBrushMask(RasterNode node, BrushBase brush, bool invert) {
        BitMatrix matrix = new BitMatrix(node.imageData);
        matrix.ldr();
        S.Bitmap bitmap = new S.Bitmap(matrix.apsx(), matrix.ldp(), PixelFormat.Format32bppArgb);
        try {
            S.Graphics graphics = S.Graphics.FromImage(bitmap);
            try {
                GarmenixPath path = GarmenixPath.aoqx(new S.RectangleF(S.PointF.Empty, new S.SizeF(matrix.apsx(), matrix.ldp())));
                path.abra(brush);
                GraphicsRenderer renderer = new GraphicsRenderer();
                renderer.RenderNode(path, graphics);
                BitmapData bits = bitmap.LockBits(new S.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                int length = bits.Stride * bits.Height;
                byte[] pixels = new byte[length];
                Marshal.Copy(bits.Scan0, pixels, 0, length);
                // Mask bytes are read three per pixel and only the first of each triple is tested.
                // Meanwhile alphaIndex steps by four through the 32-bit ARGB buffer, where byte 3
                // of each pixel is alpha.
                SegmentPayload payload = matrix.ldn(false, false);
                byte[] maskBytes = payload.GetPrimaryBytes();
                int alphaIndex = 3;
                if (invert) {
                    // Example: for a 2-pixel image, mask bytes 0 and 3 are tested and decide alpha
                    // bytes 3 and 7.
                    for (int i = 0; i < maskBytes.Length; i += 3) {
                        if (maskBytes[i] != 0) {
                            pixels[alphaIndex] = 0;
                        }
                        alphaIndex += 4;
                    }
                }
                else {
                    for (int i = 0; i < maskBytes.Length; i += 3) {
                        if (maskBytes[i] == 0) {
                            pixels[alphaIndex] = 0;
                        }
                        alphaIndex += 4;
                    }
                }
                Marshal.Copy(pixels, 0, bits.Scan0, length);
                bitmap.UnlockBits(bits);
                MemoryStream stream = new MemoryStream();
                try {
                    bitmap.Save(stream, ImageFormat.Png);
                    // The new node goes through the five-argument constructor, so the PNG bytes
                    // pass through BitMatrix.ldn. Mask, tag and blend mode are not carried over
                    // from the source node.
                    return new RasterNode(node.GetPosition(), node.Size(), stream.ToArray(), node.ColorProfile(), node.Effects());
                }
                finally {
                    stream.Dispose();
                }
            }
            finally {
                if (graphics != null) {
                    graphics.Dispose();
                }
            }
        }
        finally {
            bitmap.Dispose();
        }
    }
    /// <summary>
    /// Opens the file read-only and reads it fully through StringUtil.aukt. The stream is closed
    /// even if reading or construction throws. The node gets tag SourceCopy from the three-argument
    /// constructor.
    /// </summary>
    public static RasterNode FromFile(S.PointF position, S.SizeF size, string path) {
        FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
        try {
            byte[] data = StringUtil.aukt(stream);
            return new RasterNode(position, size, data);
        }
        finally {
            stream.Close();
        }
    }
    /// <summary>
    /// Sets the blend mode to Jpeg before encoding the pixels as JPEG.
    /// </summary>
    public void SetPixels(int[] pixels, S.Rectangle area) {
        this.SetBlendMode(BlockKind3.Jpeg);
        this.SetPixels(pixels, area, ImageFormat.Jpeg);
    }
    /// <summary>
    /// Pixels are row-major ints of area.Width by area.Height, and only the area's size is used
    /// because they are drawn at the bitmap origin. The encoded result replaces imageData, and only
    /// BMP output is passed through BitMatrix.ldn.
    /// </summary>
    public void SetPixels(int[] pixels, S.Rectangle area, ImageFormat format) {
        int width = area.Width;
        int height = area.Height;
        S.Bitmap bitmap = new S.Bitmap(width, height);
        try {
            CopyPixels(bitmap, pixels, new S.Rectangle(0, 0, width, height));
            MemoryStream stream = new MemoryStream();
            try {
                bitmap.Save(stream, format);
                imageData = stream.ToArray();
                if (format.Equals(ImageFormat.Bmp)) {
                    imageData = BitMatrix.ldn(imageData);
                }
            }
            finally {
                stream.Dispose();
            }
        }
        finally {
            bitmap.Dispose();
        }
    }
    public override void jpx(GarmenixRenderVisitor visitor) {
        if (this.aoqs()) {
            visitor.EnterItem(this);
        }
    }
    /// <summary>
    /// Writes each int straight into locked bitmap memory at byte x*4 + y*stride. Pixels are read
    /// in row order, with index 0 at the area's top-left.
    /// </summary>
    internal static unsafe void CopyPixels(S.Bitmap bitmap, int[] pixels, S.Rectangle area) {
        S.Rectangle full = new S.Rectangle(0, 0, bitmap.Width, bitmap.Height);
        ImageLockMode lockMode = ImageLockMode.WriteOnly;
        // A 24bpp bitmap, or a 1bpp or 4bpp one whose area edges are not aligned to 32 or 8
        // pixels, is locked ReadWrite so the buffer starts with the existing pixels. Every other
        // case is locked WriteOnly.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || (bitmap.PixelFormat == PixelFormat.Format1bppIndexed && (area.Left % 32 != 0 || (area.Right % 32 != 0 && area.Right < bitmap.Width))) || (bitmap.PixelFormat == PixelFormat.Format4bppIndexed && (area.Left % 8 != 0 || (area.Right % 8 != 0 && area.Right < bitmap.Width)))) {
            lockMode = ImageLockMode.ReadWrite;
        }
        BitmapData bits = bitmap.LockBits(full, lockMode, bitmap.PixelFormat);
        try {
            int* scan = (int*)(byte*)bits.Scan0.ToPointer();
            for (int y = area.Top; y < area.Bottom; y++) {
                // Example: for area (10,5,4,2), row y=6 starts at pixels[4], and pixel x=12 lands
                // at byte 48 of row 6.
                int rowStart = (y - area.Top) * area.Width;
                int rowOffset = y * bits.Stride;
                int source = rowStart;
                for (int x = area.Left; x < area.Right; x++) {
                    int pixel = pixels[source++];
                    *((int*)((byte*)((int*)scan + x) + rowOffset)) = pixel;
                }
            }
        }
        finally {
            bitmap.UnlockBits(bits);
        }
    }
    /// <summary>
    /// The stream is closed after reading, whether or not construction succeeds, so callers must
    /// not reuse it.
    /// </summary>
    public static RasterNode FromStream(S.PointF position, S.SizeF size, MemoryStream stream) {
        try {
            byte[] data = StringUtil.aukt(stream);
            return new RasterNode(position, size, data);
        }
        finally {
            stream.Close();
        }
    }
    /// <summary>
    /// Unknown and bitmap formats come back unchanged and WMF or EMF go to ResolveMetafile. Any
    /// other detected kind yields a copy without image data or profile.
    /// </summary>
    internal RasterNode Resolve(GarmenixRenderVisitor visitor, MetafileCanvasFactory factory, bool normalize, bool rasterize) {
        switch (Format()) {
            case CompressionKind.Unknown:
            case CompressionKind.Jpeg:
            case CompressionKind.Gif:
            case CompressionKind.Bmp:
            case CompressionKind.Tiff:
            case CompressionKind.Png:
                return this;
            case CompressionKind.Wmf:
            case CompressionKind.Emf:
                return this.ResolveMetafile(rasterize, factory, normalize, visitor);
            default:
                return CreateStripped(this);
        }
    }
    /// <summary>
    /// Rescales a canvas whose coordinates reach 32767 in magnitude so they fit within 32766, then
    /// prepends the inverse scale to its transform so the drawn size is kept. Example: extent 65532
    /// gives factor 0.5, halves the content and prepends a scale of 2.
    /// </summary>
    private static void NormalizeScale(GarmenixCanvas canvas) {
        float factor = GetScaleFactor(canvas);
        if (factor >= 1f)
            return;
        ScalingVisitor scaler = new ScalingVisitor();
        scaler.SetScaling(true);
        scaler.Scale(canvas, factor);
        // A canvas with no transform gets a new AffineMatrix2 first, so the inverse scale has
        // something to prepend to.
        if (((CompositeNodeBase)canvas).nuh() == null)
            canvas.SetTransform(new AffineMatrix2());
        ((CompositeNodeBase)canvas).nuh().alry(1f / factor, 1f / factor, MatrixOrder.Prepend);
    }
    private static float GetScaleFactor(GarmenixCanvas canvas) {
        BoundsVisitor bounds = new BoundsVisitor();
        bounds.IncludeBounds(canvas);
        if (!bounds.HasValues())
            return 1f;

        // Largest absolute coordinate; anything below 32767 keeps factor 1 and leaves the canvas
        // untouched.
        float extent = Math.Max(Math.Abs(bounds.GetMax()), Math.Abs(bounds.GetMin()));
        if (extent < 32767f)
            return 1f;

        return 32766f / extent;
    }
    /// <summary>
    /// Gives a resized raster copy when rasterize is set, or when the factory reports failure
    /// through the flag. Gives null if canvas creation or scaling throws, and also after the canvas
    /// has been drawn through the visitor.
    /// </summary>
    private RasterNode ResolveMetafile(bool rasterize, MetafileCanvasFactory factory, bool normalize, GarmenixRenderVisitor visitor) {
        if (rasterize) {
            return CreateNormalizedCopy();
        }
        FlagHolder2 failed = new FlagHolder2();
        GarmenixCanvas canvas;
        try {
            canvas = factory.CreateCanvas(this, failed);
            if (normalize) {
                NormalizeScale(canvas);
            }
        }
        catch (Exception) {
            return null;
        }
        if (failed.GetFlagValue()) {
            return CreateNormalizedCopy();
        }
        // Here the metafile is emitted as drawing through the visitor instead of being returned as
        // a node.
        canvas.jpx(visitor);
        return null;
    }
    /// <summary>
    /// Any exception from cloning or resizing is swallowed and yields null.
    /// </summary>
    private RasterNode CreateNormalizedCopy() {
        try {
            RasterNode copy = this.CloneNode();
            copy.SetImageData(ImageFileHelper.NormalizeImageSize(this.ImageData()));
            return copy;
        }
        catch {
            return null;
        }
    }
    private RasterNode CloneNode() {
        return (RasterNode)this.MemberwiseClone();
    }
}
