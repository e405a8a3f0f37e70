/// <summary>
/// Wraps a System.Drawing image that the wrapper owns and disposes, and encodes, edits and
/// transforms it; the same file also holds a length-ordered byte block, a byte-pattern UTF-8
/// confidence scorer, a two-value settings holder and a count-prefixed entry list reader. Resize,
/// Crop, CropCenter, Rotate, Copy and FromWrapper return new wrappers over new images and leave the
/// source unchanged. ReplaceColor, DrawImage and the JPEG branch of SaveAs change the wrapped
/// pixels in place. Crop and CropCenter produce their result only through Copy or Resize. Instance
/// methods that touch the image check the disposed flag first and throw ObjectDisposedException,
/// except GetSize.
/// </summary>
internal sealed class ImageWrapper3 : System.ICloneable, System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Drawing.Image _image;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool _isBitmap;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _isDisposed;

    /// <summary>
    /// Takes ownership of image: the same reference is stored in both branches and Dispose will
    /// dispose it, so callers must not dispose it separately. Null throws ArgumentNullException.
    /// </summary>
    internal ImageWrapper3(System.Drawing.Image image) {
        if (image == null) {
            throw new System.ArgumentNullException("image");
        }
        System.Drawing.Bitmap bitmap = image as System.Drawing.Bitmap;
        if (bitmap != null) {
            _image = bitmap;
            _isBitmap = true;
            return;
        }
        _image = image;
        _isBitmap = false;
    }
    public bool IsBitmap() {
        return _isBitmap;
    }
    public System.Drawing.Image GetImage() {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        return _image;
    }
    public FrameSize GetSize() {
        return new FrameSize(_image.Width, _image.Height);
    }
    /// <summary>
    /// Always encodes PNG. A seekable stream is rewound to position 0 first, so output starts at
    /// the beginning rather than after existing content; a non-writable stream throws
    /// ArgumentException.
    /// </summary>
    internal void Save(System.IO.Stream dst) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        if (dst == null) {
            throw new System.ArgumentNullException("dst");
        }
        if (dst.CanSeek && dst.Position != 0L) {
            dst.Position = 0L;
        }
        if (!dst.CanWrite) {
            throw new System.ArgumentException("Stream should be writable for saving the image into it", "dst");
        }
        _image.Save(dst, System.Drawing.Imaging.ImageFormat.Png);
    }
    /// <summary>
    /// Encodes JPEG with an explicit quality setting, which the format-only Image.Save overload
    /// used elsewhere cannot carry.
    /// </summary>
    internal void SaveJpeg(System.IO.Stream dst, int quality) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        if (dst == null) {
            throw new System.ArgumentNullException("dst");
        }
        StreamHelpers2.RewindIfSeekable(dst);
        System.Drawing.Imaging.ImageCodecInfo codec = null;
        System.Drawing.Imaging.EncoderParameters parameters;
        System.Drawing.Imaging.ImageFormat jpegFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
        // Takes the first installed encoder whose FormatID equals the JPEG format GUID; with none
        // found the method throws InvalidOperationException before anything is written.
        foreach (System.Drawing.Imaging.ImageCodecInfo candidate in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()) {
            if (candidate.FormatID == jpegFormat.Guid) {
                codec = candidate;
                break;
            }
        }
        if (codec == null) {
            throw new System.InvalidOperationException();
        }
        {
            parameters = new System.Drawing.Imaging.EncoderParameters(1);
            // quality is forwarded without any range check, widened to long for the Quality
            // encoder parameter.
            parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            _image.Save(dst, codec, parameters);
        }
    }
    /// <summary>
    /// Saves in the given format. For JPEG, pixels equal to Argb32Color.Empty are first replaced in
    /// place with CSS white, so this wrapper's own image changes, and a non-Bitmap image makes that
    /// step throw.
    /// </summary>
    internal void SaveAs(System.IO.Stream dst, GalnoRas.Viewer.Drawing.Image2DFormat format) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg) {
            this.ReplaceColor(GalnoRas.Viewer.Drawing.Argb32Color.Empty, (GalnoRas.Viewer.Drawing.Argb32Color)GalnoRas.Viewer.Drawing.Rgb24Color.KnownColors.CssLevel1.White);
        }
        // With the base license the image is written directly in whatever format ToImageFormat
        // maps.
        if (LicenseLoader2.HasBaseLicense()) {
            _image.Save(dst, ToImageFormat(format));
            return;
        }
        // Otherwise the image is encoded into a memory buffer, reloaded through ImageLoader
        // together with the evaluation notice text, and re-saved with SelneNo options for JPEG or
        // PNG; any other format throws InvalidOperationException after the buffer was already
        // filled.
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream()) {
            _image.Save(buffer, ToImageFormat(format));
            SelneNo.Image loaded = ImageLoader.LoadImage(buffer, false, ProductInfo5.GetInstance4().GetEvaluationNotice());
            if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg)) {
                loaded.Save(dst, new SelneNo.ImageOptions.JpegOptions());
                return;
            }
            if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Png)) {
                loaded.Save(dst, new SelneNo.ImageOptions.PngOptions());
                return;
            }
            throw new System.InvalidOperationException("Only PNG or JPG are allowed");
        }
    }
    /// <summary>
    /// Saves in the given format with no color replacement and no license branch; a format
    /// ToImageFormat does not map yields null, which is passed straight to Image.Save.
    /// </summary>
    internal void SaveFormatted(System.IO.Stream dst, GalnoRas.Viewer.Drawing.Image2DFormat format) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        System.Drawing.Image image = GetImage();
        image.Save(dst, ToImageFormat(format));
    }
    /// <summary>
    /// Compares all four ARGB channels exactly and rewrites matching pixels one at a time. Example:
    /// with from as A255 R10 G20 B30, a pixel A255 R10 G20 B31 stays as it is, and only exact
    /// matches become to.
    /// </summary>
    internal void ReplaceColor(GalnoRas.Viewer.Drawing.Argb32Color from, GalnoRas.Viewer.Drawing.Argb32Color to) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        if (!_isBitmap) {
            throw new System.InvalidOperationException("Cannot replace color, because this is not a Bitmap");
        }
        System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)_image;
        // Columns in the outer loop, rows in the inner; the order does not change the result
        // because each pixel is tested once against from.
        for (int px = 0; px < bitmap.Width; px++) {
            for (int py = 0; py < bitmap.Height; py++) {
                System.Drawing.Color pixel = bitmap.GetPixel(px, py);
                if (pixel.A == from.A && pixel.R == from.R && pixel.G == from.G && pixel.B == from.B) {
                    bitmap.SetPixel(px, py, System.Drawing.Color.FromArgb((int)to.A, (int)to.R, (int)to.G, (int)to.B));
                }
            }
        }
    }
    /// <summary>
    /// Scales the whole source rectangle into the target size, so the aspect ratio follows size and
    /// is not kept: 200x100 resized to 50x50 shrinks width by 4 and height by 2. Returns a new
    /// wrapper and leaves this one unchanged.
    /// </summary>
    internal ImageWrapper3 Resize(FrameSize size) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        System.Drawing.Graphics graphics;
        System.Drawing.Bitmap bitmap;
        FrameSize current = GetSize();
        int sourceWidth = current.GetWidth();
        current = GetSize();
        int sourceHeight = current.GetHeight();
        bitmap = new System.Drawing.Bitmap((int)size.GetWidth(), (int)size.GetHeight());
        graphics = System.Drawing.Graphics.FromImage(bitmap);
        try {
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // SourceCopy writes source pixels, alpha included, instead of blending them over the
            // new bitmap.
            graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
            graphics.DrawImage(_image, new System.Drawing.Rectangle(0, 0, (int)size.GetWidth(), (int)size.GetHeight()), new System.Drawing.Rectangle(0, 0, sourceWidth, sourceHeight), System.Drawing.GraphicsUnit.Pixel);
        } finally {
            if (graphics != null) {
                graphics.Dispose();
            }
        }
        return new ImageWrapper3(bitmap);
    }
    /// <summary>
    /// When ImageDataUris.SizesMatch accepts the requested and maximum sizes against the current
    /// size, an independent copy is returned; otherwise the image is resized to the size
    /// GetProportionalSize computes. No pixels are cut away here.
    /// </summary>
    internal ImageWrapper3 Crop(int width, int height, int maxWidth, int maxHeight) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        int sourceWidth = _image.Width;
        int sourceHeight = _image.Height;
        if (ImageDataUris.SizesMatch(width, height, maxWidth, maxHeight, sourceWidth, sourceHeight)) {
            return Copy();
        }
        Pair7<int> proportional = ImageDataUris.GetProportionalSize(width, height, sourceWidth, sourceHeight, maxWidth, maxHeight);
        return this.Resize(new FrameSize(proportional.First(), proportional.Second()));
    }
    /// <summary>
    /// Computes a size from width alone, with height and both maxima passed as 0, and hands it to
    /// Crop with zero maxima, so the result is again a copy or a resize of the whole image.
    /// </summary>
    internal ImageWrapper3 CropCenter(int width) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        FrameSize size = GetSize();
        ushort sourceWidth = size.GetWidth();
        size = GetSize();
        Pair7<int> proportional = ImageDataUris.GetProportionalSize(width, 0, (int)sourceWidth, (int)size.GetHeight(), 0, 0);
        return this.Crop(proportional.First(), proportional.Second(), 0, 0);
    }
    /// <summary>
    /// Rotates a copy clockwise: On90Degree and On180Degree map directly, and every other value
    /// becomes a 270-degree turn.
    /// </summary>
    internal ImageWrapper3 Rotate(GalnoRas.Viewer.Options.Rotation rotation) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        System.Drawing.RotateFlipType flipType;
        switch (rotation) {
        case GalnoRas.Viewer.Options.Rotation.On90Degree:
            flipType = System.Drawing.RotateFlipType.Rotate90FlipNone;
            break;
        case GalnoRas.Viewer.Options.Rotation.On180Degree:
            flipType = System.Drawing.RotateFlipType.Rotate180FlipNone;
            break;
        default:
            flipType = System.Drawing.RotateFlipType.Rotate270FlipNone;
            break;
        }
        // new Bitmap(Image) copies the pixels, so rotating leaves the wrapped image untouched.
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(GetImage());
        bitmap.RotateFlip(flipType);
        return new ImageWrapper3(bitmap);
    }
    /// <summary>
    /// Paints other onto this image in place with its top-left corner at (x, y); other is only
    /// read, not modified or disposed.
    /// </summary>
    internal void DrawImage(ImageWrapper3 other, int x, int y) {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(GetImage())) {
            graphics.DrawImage(other.GetImage(), new System.Drawing.PointF((float)x, (float)y));
        }
    }
    /// <summary>
    /// Clones the underlying image so the copy can be disposed independently of this wrapper.
    /// </summary>
    public ImageWrapper3 Copy() {
        if (this.IsDisposed()) {
            throw new System.ObjectDisposedException("ImageWrapper");
        }
        return new ImageWrapper3((System.Drawing.Image)_image.Clone());
    }
    object System.ICloneable.Clone() {
        return Copy();
    }
    public bool IsDisposed() {
        return _isDisposed;
    }
    /// <summary>
    /// A second call returns at once; the first disposes the image and clears the field before
    /// setting the flag.
    /// </summary>
    public void Dispose() {
        if (this.IsDisposed()) {
            return;
        }
        _image.Dispose();
        _image = null;
        _isDisposed = true;
    }
    /// <summary>
    /// Fills every pixel with white one SetPixel call at a time, so the cost grows with width times
    /// height; Create instead returns the bitmap exactly as constructed.
    /// </summary>
    public static ImageWrapper3 CreateBlank(FrameSize size) {
        int x, y;
        int width = size.GetWidth();
        int height = size.GetHeight();
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
        for (x = 0; x < width; x++) {
            for (y = 0; y < height; y++) {
                bitmap.SetPixel(x, y, System.Drawing.Color.White);
            }
        }
        return new ImageWrapper3(bitmap);
    }
    /// <summary>
    /// Validates that source is readable, then decodes it into a Bitmap.
    /// </summary>
    public static ImageWrapper3 FromStream(System.IO.Stream source) {
        StreamGuard.ValidateReadableStream(source, false);
        return new ImageWrapper3(new System.Drawing.Bitmap(source));
    }
    public static ImageWrapper3 Create(int width, int height) {
        return new ImageWrapper3(new System.Drawing.Bitmap(width, height));
    }
    /// <summary>
    /// Copies other's pixels into a new Bitmap, so the result is a Bitmap even when other wraps
    /// another Image type; a disposed other throws ArgumentException.
    /// </summary>
    public static ImageWrapper3 FromWrapper(ImageWrapper3 other) {
        if (other == null) {
            throw new System.ArgumentNullException("other");
        }
        if (other.IsDisposed()) {
            throw new System.ArgumentException();
        }
        return new ImageWrapper3(new System.Drawing.Bitmap(other.GetImage()));
    }
    /// <summary>
    /// Maps the eight listed formats one to one; any other value returns null.
    /// </summary>
    internal static System.Drawing.Imaging.ImageFormat ToImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat format) {
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg) {
            return System.Drawing.Imaging.ImageFormat.Jpeg;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Png) {
            return System.Drawing.Imaging.ImageFormat.Png;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Bmp) {
            return System.Drawing.Imaging.ImageFormat.Bmp;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Gif) {
            return System.Drawing.Imaging.ImageFormat.Gif;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Tiff) {
            return System.Drawing.Imaging.ImageFormat.Tiff;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Icon) {
            return System.Drawing.Imaging.ImageFormat.Icon;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Wmf) {
            return System.Drawing.Imaging.ImageFormat.Wmf;
        }
        if (format == GalnoRas.Viewer.Drawing.Image2DFormat.Emf) {
            return System.Drawing.Imaging.ImageFormat.Emf;
        }
        return null;
    }
    /// <summary>
    /// Draws text in bold red at the top-left corner of image, with the font size taken from
    /// TextImageFactory metrics computed for the image's width and height. Any exception makes the
    /// method return the input wrapper itself.
    /// </summary>
    internal static ImageWrapper3 DrawWatermark(ImageWrapper3 image, string text, string fontName) {
        System.Drawing.Image target;
        System.Drawing.Graphics graphics;
        System.Drawing.Image original;
        ImageWrapper3 result;
        try {
            FrameSize size = image.GetSize();
            ushort width = size.GetWidth();
            size = image.GetSize();
            TextMetrics metrics = TextImageFactory.CreateTextImage(text, fontName, (int)width, (int)size.GetHeight(), 1024);
            target = image.GetImage();
            System.Drawing.Font font = new System.Drawing.Font(fontName, metrics.GetFontSize(), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            System.Drawing.SolidBrush brush;
            System.Drawing.Point origin = new System.Drawing.Point(0, 0);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
            // If a Graphics cannot be created over the image, its pixels are redrawn onto a new
            // Bitmap of the same size and the text is drawn there instead.
            try {
                graphics = System.Drawing.Graphics.FromImage(target);
            } catch {
                original = target;
                target = new System.Drawing.Bitmap(target.Width, target.Height);
                graphics = System.Drawing.Graphics.FromImage(target);
                graphics.DrawImage(original, new System.Drawing.Rectangle(0, 0, target.Width, target.Height), 0, 0, target.Width, target.Height, System.Drawing.GraphicsUnit.Pixel);
            }
            try {
                graphics.DrawString(text, font, brush, origin);
            } finally {
                graphics.Dispose();
                font.Dispose();
                brush.Dispose();
            }
            // When the text went onto the original image, result and input wrap the same Image, so
            // only one of them may be disposed; when a new bitmap was used, the input wrapper is
            // disposed here.
            result = new ImageWrapper3(target);
            if (target != image.GetImage()) {
                image.Dispose();
            }
        } catch (System.Exception) {
            result = image;
        }
        return result;
    }
}
/// <summary>
/// Holds a tag, a version and a payload array stored as given without copying, so the caller and
/// the block share it. Ordering compares payload lengths only, so blocks with different tags but
/// equal lengths compare as 0.
/// </summary>
internal sealed class ByteBlock : System.IComparable<ByteBlock> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int _tag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int _version;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte[] _payload;

    public ByteBlock(int tag, int version, byte[] payload) {
        _tag = tag;
        _version = version;
        _payload = payload;
    }

    public int GetTag() {
        return _tag;
    }
    public int GetVersion() {
        return _version;
    }
    public byte[] GetPayload() {
        return _payload;
    }
    public int GetLength() {
        return _payload.Length;
    }
    /// <summary>
    /// Appends each byte's decimal value with no separator, so payloads {1, 23} and {12, 3} both
    /// give "123".
    /// </summary>
    public string BytesToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(GetLength());
        foreach (byte value in _payload) {
            builder.Append(value);
        }
        return builder.ToString();
    }
    public int CompareTo(ByteBlock other) {
        return GetLength().CompareTo(other.GetLength());
    }
    /// <summary>
    /// Formats as tag:length; tag 7 with a 16-byte payload gives "7:16".
    /// </summary>
    public override string ToString() {
        return string.Concat(_tag, ":", GetLength());
    }
}
/// <summary>
/// Scores how likely the detector's input is UTF-8 by counting well-formed multi-byte sequences and
/// malformed bytes, and returns null when the score stays 0.
/// </summary>
internal sealed class Utf8Detector : ItemDescriptor {
    public override string GetName() {
        return "UTF-8";
    }
    public override DetectionResult Resolve(CharsetDetector2 detector) {
        int invalidCount, confidence, i, validSequences;
        byte current;
        byte[] bytes;
        int remaining;
        bool hasBom = false;
        validSequences = 0;
        invalidCount = 0;
        bytes = detector.GetInputBytes();
        remaining = 0;
        confidence = 0;
        // EF BB BF is the UTF-8 byte order mark.
        if (detector.GetInputLength() >= 3) {
            if (bytes[0] == 239 && bytes[1] == 187 && bytes[2] == 191) {
                hasBom = true;
            }
        }
        for (i = 0; i < detector.GetInputLength(); i++) {
            current = bytes[i];
            // Bytes with the high bit clear are skipped. A lead byte 110xxxxx, 1110xxxx or
            // 11110xxx announces 1, 2 or 3 continuation bytes; any other byte with the high bit
            // set, such as a stray 10xxxxxx, counts as invalid.
            if ((current & 128) != 0) {
                if ((current & 224) == 192) {
                    remaining = 1;
                } else if ((current & 240) == 224) {
                    remaining = 2;
                } else if ((current & 248) == 240) {
                    remaining = 3;
                } else {
                    invalidCount++;
                    continue;
                }
                int left;
                // Each continuation must match 10xxxxxx. A bad one counts as invalid and is
                // consumed by the for loop's i++, so it is not re-read as a lead byte. Input that
                // ends mid-sequence counts as neither valid nor invalid.
                do {
                    i++;
                    if (i >= detector.GetInputLength()) {
                        goto NextByte;
                    }
                    current = bytes[i];
                    if ((current & 192) != 128) {
                        invalidCount++;
                        goto NextByte;
                    }
                    left = remaining - 1;
                    remaining = left;
                } while (left != 0);
                // Example: for C3 A9, C3 announces one continuation and A9 matches, giving one
                // valid sequence.
                validSequences++;
            }
            NextByte: ;
        }
        // Rules are tried in order. Continuing the example C3 A9: no BOM, 1 valid and 0 invalid
        // gives 80. Without a BOM, 11 valid and 1 invalid gives 25, while 10 valid and 1 invalid
        // falls through to 0 and null. Pure ASCII gives 15.
        if (hasBom && invalidCount == 0) {
            confidence = 100;
        } else if (hasBom && validSequences > invalidCount * 10) {
            confidence = 80;
        } else if (validSequences > 3 && invalidCount == 0) {
            confidence = 100;
        } else if (validSequences > 0 && invalidCount == 0) {
            confidence = 80;
        } else if (validSequences == 0 && invalidCount == 0) {
            confidence = 15;
        } else if (validSequences > invalidCount * 10) {
            confidence = 25;
        }
        if (confidence != 0) {
            return new DetectionResult(this, confidence);
        }
        return null;
    }
}
/// <summary>
/// Holds a TimestampHolder reference and an integer level that starts at 11; both setters store
/// values without checks.
/// </summary>
internal sealed class ConfigHolder {
    private TimestampHolder _source;
    private int _level = 11;

    public ConfigHolder() {
    }
    public TimestampHolder Source() {
        return _source;
    }
    public void SetSource(TimestampHolder source) {
        _source = source;
    }
    public int Level() {
        return _level;
    }
    public void SetLevel(int level) {
        _level = level;
    }
}
/// <summary>
/// Reads a 16-bit count followed by that many entries, so at most 65535; a count of 0 leaves an
/// empty array, not null. Count and Items are set only through ReadItems.
/// </summary>
internal sealed class ItemArray : SerializableBase {
    private ushort _count;
    private StreamPropertyEntry[] _items;
    public static readonly System.Guid ClassIdentifier = new System.Guid("7BF875CE-468D-11D1-8D82-006097C9A2B2");
    public override System.Guid GetClassId() {
        return ClassIdentifier;
    }

    public ushort Count() {
        return _count;
    }
    private void SetCount(ushort count) {
        _count = count;
    }
    public StreamPropertyEntry[] Items() {
        return _items;
    }
    private void SetItems(StreamPropertyEntry[] items) {
        _items = items;
    }
    protected override void ReadItems(BinaryStreamReader reader) {
        SetCount(reader.ReadUInt16());
        StreamPropertyEntry[] items = new StreamPropertyEntry[(int)Count()];
        for (int i = 0; i < items.Length; i++) {
            items[i] = StreamPropertyEntry.Read(reader);
        }
        SetItems(items);
    }
}
