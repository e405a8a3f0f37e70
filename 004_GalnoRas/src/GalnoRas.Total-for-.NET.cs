/// <summary>
/// The file holds several independent internal types. CitationElement writes its "datetime" and
/// "cite" attributes only when they are set. BinaryString wraps a byte array, decodes it to text on
/// demand, and serializes it as a length prefix followed by the bytes. TiffImageSource checks a
/// four-byte TIFF signature before loading an image from base64 text or a stream, and can re-save
/// it as PNG. The remaining types count or remove barcode signatures in a slide presentation, keep
/// colors by integer key, and build cached text for a table cell in a comparison.
/// </summary>
internal abstract class CitationElement : ElementNode4
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string cite;
    /// <summary>
    /// DateTime.MinValue, the default, stands for "no date" in AddChild.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.DateTime date;

    #endregion

    #region Methods

    /// <summary>
    /// Midnight gives only the date. Any other time adds the time of day, so 14:05:09 gives the
    /// date, a space, "14:05:09" and then "Z".
    /// </summary>
    private static string FormatDate(System.DateTime value)
        {
            string result = value.ToString("yyyy-MM-dd");
            // A time of exactly midnight is written as a date alone.
            // The "Z" is appended as literal text.
            if (value.TimeOfDay != System.TimeSpan.Zero)
            {
                result = result + " " + value.ToString("HH:mm:ss") + "Z";
            }

            return result;
        }

    public string GetCite()
        {
            return cite;
        }

    public void SetCite(string value)
        {
            cite = value;
        }

    public System.DateTime GetDate()
        {
            return date;
        }

    public void SetDate(System.DateTime value)
        {
            date = value;
        }

    /// <summary>
    /// Reports flow and phrasing content combined as one flags value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter()
        {
            return ContentCategories.Flow | ContentCategories.Phrasing;
        }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory()
        {
            return ContentCategories.None;
        }

    /// <summary>
    /// Returns akad for every child, whatever its type.
    /// </summary>
    public override OperationResult ValidateChild<T>(T child)
        {
            return OperationResult.akad;
        }

    /// <summary>
    /// Attributes are written only when set, so a default date and a null cite add nothing. The
    /// date goes first, then the cite, and both are passed to arvi.bebb.
    /// </summary>
    protected internal override void AddChild(IStringAttributes attributes)
        {
            if (date != System.DateTime.MinValue)
            {
                arvi.bebb("datetime", FormatDate(date));
            }

            if (cite != null)
            {
                arvi.bebb("cite", cite);
            }
        }

    #endregion
}
/// <summary>
/// Equality, ordering and hashing all use the decoded text and an ordinal comparison, so Equals,
/// the operators and GetHashCode stay consistent with each other.
/// </summary>
internal sealed class BinaryString : IContentSource, System.IEquatable<BinaryString>, System.IComparable<BinaryString>
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string text;
    /// <summary>
    /// The array is stored as given, without a copy, so changing it later also changes this value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] bytes;

    #endregion

    #region Constructors

    /// <summary>
    /// A null array is rejected here.
    /// </summary>
    public BinaryString(byte[] value)
        {
            Guard.ThrowIfNull(value, "value");
            SetBytes(value);
        }

    /// <summary>
    /// A null string is treated as empty text rather than rejected.
    /// </summary>
    public BinaryString(string value)
        {
            SetBytes(TextEncodings3.Utf8Encoding.GetBytes(value ?? string.Empty));
        }

    #endregion

    #region Methods

    /// <summary>
    /// Each call makes a new instance over a zero-length array.
    /// </summary>
    public static BinaryString Empty()
        {
            return new BinaryString(new byte[0]);
        }

    /// <summary>
    /// The text is decoded once and then cached in the text field. The bytes are never replaced
    /// after construction, so the cache cannot go out of date.
    /// </summary>
    public string GetText2()
        {
            if (text == null)
            {
                text = TextEncodings3.Utf8Encoding.GetString(GetBytes());
            }

            return text;
        }

    public byte[] GetBytes()
        {
            return bytes;
        }

    private void SetBytes(byte[] value)
        {
            bytes = value;
        }

    /// <summary>
    /// For 5 stored bytes the result is "5:" followed by the decoded text. The number counts bytes,
    /// not characters.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
        {
            // The prefix is the UTF-8 byte count, matching the prefix that SetContent writes.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", GetBytes().Length, ":", GetText2());
        }

    public static bool operator ==(BinaryString left, BinaryString right)
        {
            return Compare(left, right) == 0;
        }

    public static bool operator >(BinaryString left, BinaryString right)
        {
            return Compare(left, right) > 0;
        }

    public static bool operator <(BinaryString left, BinaryString right)
        {
            return Compare(left, right) < 0;
        }

    public static bool operator >=(BinaryString left, BinaryString right)
        {
            return Compare(left, right) >= 0;
        }

    public static bool operator <=(BinaryString left, BinaryString right)
        {
            return Compare(left, right) <= 0;
        }

    /// <summary>
    /// Defined through ==, so two null references compare equal and a null compared with an
    /// instance does not.
    /// </summary>
    public static bool operator !=(BinaryString left, BinaryString right)
        {
            return !(left == right);
        }

    /// <summary>
    /// Writes the same "count:" prefix as GetText, followed by the raw bytes instead of the decoded
    /// text.
    /// </summary>
    public void SetContent(System.IO.Stream stream)
        {
            byte[] prefix = TextEncodings3.Utf8Encoding.GetBytes(string.Format("{0}:", GetBytes().Length));
            stream.Write(prefix, 0, prefix.Length);
            stream.Write(GetBytes(), 0, GetBytes().Length);
        }

    /// <summary>
    /// Any object that is not a BinaryString becomes null here, and Compare then returns 1, so the
    /// result is false.
    /// </summary>
    public override bool Equals(object obj)
        {
            return Equals(obj as BinaryString);
        }

    public override int GetHashCode()
        {
            return GetText2().GetHashCode();
        }

    public bool Equals(BinaryString other)
        {
            return CompareTo(other) == 0;
        }

    public int CompareTo(BinaryString other)
        {
            return Compare(this, other);
        }

    public override string ToString()
        {
            return GetText2();
        }

    /// <summary>
    /// A reference check comes first, so the same instance, or two nulls, gives 0. After that, null
    /// sorts before any instance.
    /// </summary>
    private static int Compare(BinaryString left, BinaryString right)
        {
            if ((object)left == (object)right)
            {
                return 0;
            }

            if ((object)right == null)
            {
                return 1;
            }

            if ((object)left == null)
            {
                return -1;
            }

            return string.Compare(left.GetText2(), right.GetText2(), System.StringComparison.Ordinal);
        }

    #endregion
}
/// <summary>
/// Both constructors check the signature before decoding anything. They then record the data stream
/// and its start position, load the TIFF, and cache its size and frame count.
/// </summary>
internal sealed class TiffImageSource : RasterImageResourceBase2
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly GalnoRas.Viewer.Drawing.Image2DFormat TiffFormat = GalnoRas.Viewer.Drawing.Image2DFormat.Tiff;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SelneNo.FileFormats.Tiff.TiffImage tiffImage;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly int frameCount;

    #endregion

    #region Constructors

    /// <summary>
    /// The base64 text is decoded into a MemoryStream that this object owns, and the text is kept
    /// in textCache.
    /// </summary>
    public TiffImageSource(string name, string base64Content)
            : base(true)
        {
            if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            {
                throw new System.ArgumentException("Name cannot be empty", "name");
            }

            if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
            {
                throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            }

            dataStream = new System.IO.MemoryStream();
            Base64DataUri.WriteBase64ToStream(base64Content, dataStream, true);

            // Only the first four bytes are needed for the signature check.
            BufferedStreamReader2 reader = new BufferedStreamReader2(dataStream, 4);
            if (!HasTiffSignature(reader.ReadBytes(4)))
            {
                // The stream was created here, so it is released before throwing.
                dataStream.Dispose();
                throw new GalnoRas.Viewer.Exceptions.InvalidImageFormatException("Image is not TIFF");
            }

            fileName = System.IO.Path.GetFileNameWithoutExtension(name);
            textCache = base64Content;
            // Rewinds the stream after the header read so that the loader starts at byte 0.
            dataStream.Position = 0;
            bqin = 0;

            tiffImage = LoadTiff(dataStream);
            // Width and height are cast to ushort, so values above 65535 wrap around.
            imageMetadata = new FrameSize((ushort)tiffImage.Width, (ushort)tiffImage.Height);
            frameCount = tiffImage.Frames.Length;
        }

    /// <summary>
    /// The caller's stream is used in place. When the signature check fails, the stream is not
    /// disposed, and its position has already been restored.
    /// </summary>
    public TiffImageSource(string name, System.IO.Stream stream, bool leaveOpen)
            : base(!leaveOpen)
        {
            if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            {
                throw new System.ArgumentException("Name cannot be empty", "name");
            }

            StreamGuard.ValidateReadableStream(stream, true);
            bqin = stream.Position;

            BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 4);
            byte[] header = reader.ReadBytes(4);
            // The stream is rewound before the check, so it is back at its start whether or not
            // the check passes.
            stream.Position = bqin;
            if (!HasTiffSignature(header))
            {
                throw new GalnoRas.Viewer.Exceptions.InvalidImageFormatException("Image is not TIFF");
            }

            fileName = System.IO.Path.GetFileNameWithoutExtension(name);

            bqin = stream.Position;
            dataStream = stream;

            tiffImage = LoadTiff(stream);
            imageMetadata = new FrameSize((ushort)tiffImage.Width, (ushort)tiffImage.Height);
            frameCount = tiffImage.Frames.Length;
        }

    #endregion

    #region Methods

    /// <summary>
    /// Returns false when fewer than four bytes remain. Otherwise it reads the header and puts the
    /// position back, so the caller's stream is not moved.
    /// </summary>
    public static bool IsTiffStream(System.IO.Stream stream)
        {
            StreamGuard.ValidateReadableStream(stream, true);

            long position = stream.Position;
            if (stream.Length - position < 4)
            {
                return false;
            }

            BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 4);
            byte[] header = reader.ReadBytes(4);
            stream.Position = position;

            return HasTiffSignature(header);
        }

    /// <summary>
    /// Blank input throws an exception rather than returning false. Text that is not valid base64
    /// makes Convert.FromBase64String throw a FormatException.
    /// </summary>
    public static bool IsTiffBase64(string base64Content)
        {
            if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
            {
                throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            }

            byte[] decoded = System.Convert.FromBase64String(base64Content);
            // The length test comes before the signature test, because HasTiffSignature reads four
            // bytes without checking the array length.
            return decoded.Length >= 4 && HasTiffSignature(decoded);
        }

    /// <summary>
    /// Accepts "II" followed by 42 as a little-endian 16-bit value, or "MM" followed by 42
    /// big-endian (0x2A is 42). These are the two byte-order markers defined by TIFF. The caller
    /// must supply at least four bytes.
    /// </summary>
    private static bool HasTiffSignature(byte[] header)
        {
            return (header[0] == 0x49 && header[1] == 0x49 && header[2] == 0x2A && header[3] == 0x00)
                || (header[0] == 0x4D && header[1] == 0x4D && header[2] == 0x00 && header[3] == 0x2A);
        }

    /// <summary>
    /// If the loader returns an image of another type, the cast throws InvalidCastException.
    /// </summary>
    private static SelneNo.FileFormats.Tiff.TiffImage LoadTiff(System.IO.Stream stream)
        {
            return (SelneNo.FileFormats.Tiff.TiffImage)ImageLoader.LoadImage(stream, true, string.Empty);
        }

    public void SaveAsPng(System.IO.Stream output)
        {
            if (disposed)
            {
                throw new System.ObjectDisposedException("TiffImage");
            }

            StreamGuard.ValidateWritableStream(output);
            SelneNo.ImageOptions.PngOptions options = new SelneNo.ImageOptions.PngOptions();
            // The output is moved back to where the PNG began, so the caller can read the PNG from
            // its first byte straight away.
            long position = output.Position;
            tiffImage.Save(output, options);
            if (output.Position != position)
            {
                output.Position = position;
            }
        }

    [System.Runtime.CompilerServices.SpecialName]
    public override GalnoRas.Viewer.Drawing.Image2DFormat __n106da75abacd19c75dd0f81d()
        {
            return TiffFormat;
        }

    /// <summary>
    /// A second call returns early. Otherwise the base class is disposed before the TIFF image, and
    /// the image reference is then cleared.
    /// </summary>
    public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            base.Dispose();
            tiffImage.Dispose();
            tiffImage = null;
        }

    public int GetFrameCount()
        {
            return frameCount;
        }
    #endregion
}
/// <summary>
/// Both methods return 0 when the document does not resolve to a slide presentation.
/// </summary>
internal sealed class BarcodeSignatureCounter2 : TypeCache<BarcodeSignatureCounter2>, ISizeResolver
{
    #region Methods

    /// <summary>
    /// Adds up what the helper reports for each barcode signature, using barcode meta info as the
    /// type argument.
    /// </summary>
    public int __n1197d45d79facdf7a334b44a(SignatureOperation2 operation)
        {
            int count = 0;
            Aspose.Slides.Presentation presentation = operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Slides.Presentation;
            if (presentation != null)
            {
                foreach (GalnoRas.Signature.Domain.BarcodeSignature signature in operation.GetDocument2().aoho())
                {
                    count += SlideSignatureHelper.bskx<GalnoRas.Signature.Domain.Signatures.MetaInfo.BarcodeSignatureMetaInfo>(presentation, signature, operation);
                    // Cancellation is checked after the current signature has been counted, so
                    // that signature's result is included before the loop stops.
                    if (operation.GetIsCanceled())
                    {
                        break;
                    }
                }
            }

            return count;
        }

    /// <summary>
    /// Returns the count that RemoveSignaturesOfType reports for barcode signatures.
    /// </summary>
    public int __n1197d45d79facdf7a334b44a(PreviewProcessor processor)
        {
            int count = 0;
            Aspose.Slides.Presentation presentation = processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Slides.Presentation;
            if (presentation != null)
            {
                count += SlideSignatureHelper.RemoveSignaturesOfType(presentation, processor, GalnoRas.Signature.Domain.SignatureType.Barcode);
            }

            return count;
        }

    #endregion
}
/// <summary>
/// The width and height are stored only for callers to read. They do not limit the keys used in
/// items.
/// </summary>
internal sealed class ItemTable
{
    #region Fields

    private readonly int width;
    private readonly int height;
    private readonly IntKeyDictionary<ArgbColor3> items = new IntKeyDictionary<ArgbColor3>();

    #endregion

    #region Constructors

    public ItemTable(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

    #endregion

    #region Methods

    /// <summary>
    /// A null entry becomes ArgbColor3.Empty, so callers never receive null from this method.
    /// </summary>
    internal ArgbColor3 GetItem(int index)
        {
            if (GetItems()[index] != null)
            {
                return GetItems()[index];
            }

            return ArgbColor3.Empty;
        }

    internal int GetWidth()
        {
            return width;
        }

    internal int GetHeight()
        {
            return height;
        }

    internal IntKeyDictionary<ArgbColor3> GetItems()
        {
            return items;
        }

    #endregion
}
/// <summary>
/// Merge state is read from and written to the wrapped cell directly. The cell's text is built once
/// and then cached.
/// </summary>
internal sealed class ComparisonCell : ComparisonNodeList, IChangeCollection, IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly ZenbeMex.Tables.Cell cell;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string text;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IComparisonStyle2 style;

    #endregion

    #region Constructors

    internal ComparisonCell(ZenbeMex.Tables.Cell cell)
            : base(cell)
        {
            this.cell = cell;
            // The style is created from the same cell that the base class receives.
            Element(new GalnoRas.Comparison.Words.Styles.ComparisonCellStyle(cell));
        }

    #endregion

    #region Methods

    [System.Runtime.CompilerServices.SpecialName]
    public sealed override GalnoRas.Comparison.Options.ChangeType ChangeKind()
        {
            return base.ChangeKind();
        }

    [System.Runtime.CompilerServices.SpecialName]
    public sealed override void SetChangeKind(GalnoRas.Comparison.Options.ChangeType changeType)
        {
            base.SetChangeKind(changeType);
        }

    /// <summary>
    /// Reads the horizontal merge setting straight from the underlying cell. SetItems writes it
    /// back the same way, so changes take effect on the cell itself.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public CellMergeKind Items()
        {
            return cell.CellFormat.HorizontalMerge;
        }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetItems(CellMergeKind value)
        {
            cell.CellFormat.HorizontalMerge = value;
        }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override IComparisonStyle2 Element()
        {
            return style;
        }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void Element(IComparisonStyle2 value)
        {
            style = value;
        }

    /// <summary>
    /// The text is cached on first use, and nothing in this class resets it, so later changes to
    /// the children are not reflected.
    /// </summary>
    public override string __na3663e5624b6ceccf49f69b2()
        {
            if (text == null)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                IStyledChange[] children = __nadb210d38b1dcedc10d050b3(false);
                for (int i = 0; i < children.Length; i++)
                {
                    // A space is written before each child's text, so children "a" and "b" give "
                    // a b". With no children the result is an empty string.
                    builder.Append(' ');
                    builder.Append(children[i].__na3663e5624b6ceccf49f69b2());
                }

                text = builder.ToString();
            }

            return text;
        }

    #endregion
}
