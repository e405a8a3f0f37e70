/// <summary>
/// Collects small helpers that share no state with each other. PrefixedValue stores a byte payload
/// and writes it after a four-byte prefix. FormatRegistry builds a two-way map between file formats
/// and extensions once, in its static constructor. HybridLock is a spin-based reader/writer lock:
/// readers share state 1, and a writer holds state 2 behind a mutex. ImageDataWriter splits each
/// glyph across several memory streams, then joins them behind a header of stream lengths. The
/// remaining types are plain holders or one-property descriptors.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class PrefixedValue
{
    /// <summary>
    /// Payload bytes. The byte[] constructors keep a reference to the caller's array rather than
    /// copying it, and GetData hands back that same reference.
    /// </summary>
    [SerializedAttribute]
    private readonly byte[] data;

    /// <summary>
    /// When true, WriteTo emits four zero bytes instead of the big-endian length. Either way the
    /// prefix is four bytes long, which is why GetSize does not look at this flag.
    /// </summary>
    [SerializedAttribute]
    private bool zeroLengthPrefix = true;

    /// <summary>
    /// Rejects null. A payload of exactly four bytes switches on the zero prefix. For example, a
    /// 4-byte array is written as 00 00 00 00 plus the payload, and a 5-byte array as 00 00 00 05
    /// plus the payload.
    /// </summary>
    [DefaultConstructorAttribute]
    public PrefixedValue(byte[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522723310));
        }
        data = value;
        zeroLengthPrefix = data.Length == 4;
    }

    /// <summary>
    /// Same null check, but the caller chooses the prefix mode instead of having it derived from
    /// the length.
    /// </summary>
    public PrefixedValue(byte[] value, bool useZeroPrefix)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522723283));
        }
        data = value;
        zeroLengthPrefix = useZeroPrefix;
    }

    /// <summary>
    /// The integer forms always store four big-endian bytes and keep the field initializer's zero
    /// prefix, matching the four-byte rule of the byte[] constructor.
    /// </summary>
    public PrefixedValue(int value)
    {
        data = BigEndianConverter.GetBytesBigEndianInt32(value);
    }

    public PrefixedValue(uint value)
    {
        data = BigEndianConverter.GetBytesBigEndianUInt32(value);
    }

    /// <summary>
    /// Runs the text constructor first, which sets the flag from the encoded length, and then
    /// replaces that flag with the caller's choice.
    /// </summary>
    public PrefixedValue(string text, bool useZeroPrefix) : this(text)
    {
        zeroLengthPrefix = useZeroPrefix;
    }

    public PrefixedValue(string text)
    {
        if (text == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522723268));
        }
        // Empty text is refused, so a text-built value always holds at least one byte.
        if (text.Length == 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522723273), StringTable.GetString(1522723250));
        }
        // The bytes come from an encoding looked up by name. GetText uses the same lookup, so text
        // round-trips through the two methods.
        data = EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetBytes(text);
        zeroLengthPrefix = data.Length == 4;
    }

    public byte[] GetData()
    {
        return data;
    }

    /// <summary>
    /// Decodes only up to the first zero byte, so trailing zero padding is dropped. For example,
    /// bytes 41 42 00 43 decode just the first two.
    /// </summary>
    public string GetText()
    {
        int length = data.Length;
        // If no zero byte is found, length stays at data.Length and the whole array is decoded.
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] == 0)
            {
                length = i;
                break;
            }
        }
        return EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetString(data, 0, length);
    }

    /// <summary>
    /// Four prefix bytes plus the payload; for a 5-byte payload this returns 9.
    /// </summary>
    public int GetSize()
    {
        return 4 + data.Length;
    }

    /// <summary>
    /// Writes the prefix and then the payload, for a total that always equals GetSize().
    /// </summary>
    public void WriteTo(SelneNo.StreamContainer container)
    {
        if (zeroLengthPrefix)
        {
            container.Write(new byte[4]);
        }
        else
        {
            container.Write(BigEndianConverter.GetBytesBigEndianInt32(data.Length));
        }
        container.Write(data);
    }

    /// <summary>
    /// Builds the value through the text constructor, so it is subject to the same null and empty
    /// checks.
    /// </summary>
    internal static PrefixedValue CreateEmpty()
    {
        return new PrefixedValue(StringTable.GetString(1523033245));
    }
}

/// <summary>
/// Holds a mutable list of schema nodes. GetItems returns the live list, so callers add to and
/// remove from the container's own storage.
/// </summary>
internal sealed class ItemContainer
{
    private System.Collections.Generic.IList<JsonSchemaNode> items;

    public ItemContainer()
    {
        SetItems(new System.Collections.Generic.List<JsonSchemaNode>());
    }

    public System.Collections.Generic.IList<JsonSchemaNode> GetItems()
    {
        return items;
    }

    protected void SetItems(System.Collections.Generic.IList<JsonSchemaNode> value)
    {
        items = value;
    }

    /// <summary>
    /// Carries one name for matching nodes. Both checks are ordinal and case-sensitive, and a null
    /// name matches only a node whose key or name is also null.
    /// </summary>
    private sealed class NameFilter
    {
        public string name;
        public NameFilter()
        {
        }

        internal bool MatchesKey(JsonSchemaNode node)
        {
            return string.Equals(node.GetKey(), name, System.StringComparison.Ordinal);
        }

        internal bool MatchesName(JsonSchemaNode node)
        {
            return string.Equals(node.GetName(), name, System.StringComparison.Ordinal);
        }
    }
}

/// <summary>
/// Pairs a lookup table with an identity table. Both are created empty with the object and marked
/// for binary serialization.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class SessionState
{
    [SerializedAttribute]
    internal LinearLookupTable lookupTable = new LinearLookupTable();

    [SerializedAttribute]
    internal ByteIdentityTable identityTable = new ByteIdentityTable();

    public SessionState()
    {
    }
}

/// <summary>
/// Describes a single non-inherited property by its name and its BorderRadius kind. It adds no
/// value handling of its own beyond the base class.
/// </summary>
internal sealed class RadiusDescriptor : ParameterWriterBase
{
    public RadiusDescriptor()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522947952);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderRadius;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }
}

internal sealed class Placeholder7
{
    public Placeholder7()
    {
    }
}

/// <summary>
/// Describes the non-inherited Cue property. It overrides value collection to expand one or two
/// values into two separate writes.
/// </summary>
internal sealed class CueDescriptor : ParameterWriterBase
{
    public CueDescriptor()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522936157);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Cue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// Detaches the value chain from the node. One value is copied into both slots; for example,
    /// "a" writes a and a, while "a b" writes a then b. The important flag is passed to both
    /// writes.
    /// </summary>
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
    {
        System.Collections.Generic.IList<INodeTree> values = OperandBase.DetachChain(node);
        // A third value is rejected, and its text is used in the error, before anything is
        // written.
        if (values.Count > 2)
        {
            throw ErrorFactory.CreateInvalidValueException(values[2].ToString());
        }
        // Duplicating the single value makes sure values[1] exists for the second write.
        if (values.Count == 1)
        {
            values.Add(values[0]);
        }
        writer.Write(StringTable.GetString(1522936119), values[0], important);
        writer.Write(StringTable.GetString(1522936135), values[1], important);
    }
}

/// <summary>
/// Holds decoded JPEG facts and metadata with plain getters and setters. Nothing is checked or
/// copied, so the array and dictionary getters return the same instances that were set.
/// </summary>
internal sealed class JpegState
{
    private int width;
    private int height;
    private SelneNo.PixelFormat pixelFormat;
    private JpegImageLoader colorModel;
    private SelneNo.Sources.StreamSource primarySource;
    private SelneNo.Sources.StreamSource secondarySource;
    private SelneNo.FileFormats.Jpeg.JFIFData jfifData;
    private SelneNo.Exif.JpegExifData exifData;
    private SelneNo.Xmp.XmpPacketWrapper xmpPacket;
    private string comment;
    private byte[] rawData;
    /// <summary>
    /// Keyed by marker, each entry holds a list of integers. The dictionary stays null until
    /// SetMarkerSegments is called.
    /// </summary>
    private System.Collections.Generic.Dictionary<SelneNo.FileFormats.Jpeg.Constants.JpegMarkers, System.Collections.Generic.List<int>> markerSegments;
    private bool progressive;
    private int quality;
    public JpegState()
    {
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public SelneNo.PixelFormat GetPixelFormat()
    {
        return pixelFormat;
    }

    public void SetPixelFormat(SelneNo.PixelFormat value)
    {
        pixelFormat = value;
    }

    public JpegImageLoader GetColorModel()
    {
        return colorModel;
    }

    public void SetColorModel(JpegImageLoader value)
    {
        colorModel = value;
    }

    public SelneNo.Sources.StreamSource GetPrimarySource()
    {
        return primarySource;
    }

    public void SetPrimarySource(SelneNo.Sources.StreamSource value)
    {
        primarySource = value;
    }

    public SelneNo.Sources.StreamSource GetSecondarySource()
    {
        return secondarySource;
    }

    public void SetSecondarySource(SelneNo.Sources.StreamSource value)
    {
        secondarySource = value;
    }

    public SelneNo.FileFormats.Jpeg.JFIFData GetJfifData()
    {
        return jfifData;
    }

    public void SetJfifData(SelneNo.FileFormats.Jpeg.JFIFData value)
    {
        jfifData = value;
    }

    public SelneNo.Exif.JpegExifData GetExifData()
    {
        return exifData;
    }

    public void SetExifData(SelneNo.Exif.JpegExifData value)
    {
        exifData = value;
    }

    public SelneNo.Xmp.XmpPacketWrapper GetXmpPacket()
    {
        return xmpPacket;
    }

    public void SetXmpPacket(SelneNo.Xmp.XmpPacketWrapper value)
    {
        xmpPacket = value;
    }

    public string GetComment()
    {
        return comment;
    }

    public void SetComment(string value)
    {
        comment = value;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] value)
    {
        rawData = value;
    }

    public System.Collections.Generic.Dictionary<SelneNo.FileFormats.Jpeg.Constants.JpegMarkers, System.Collections.Generic.List<int>> GetMarkerSegments()
    {
        return markerSegments;
    }

    public void SetMarkerSegments(System.Collections.Generic.Dictionary<SelneNo.FileFormats.Jpeg.Constants.JpegMarkers, System.Collections.Generic.List<int>> value)
    {
        markerSegments = value;
    }

    public bool GetProgressive()
    {
        return progressive;
    }

    public void SetProgressive(bool value)
    {
        progressive = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }
}

/// <summary>
/// Lock-free readers with an exclusive writer. The two counters must move together: readerCount
/// counts readers that are inside or trying to enter, and state is 0 when free, 1 while readers
/// hold it, and 2 while a writer holds it.
/// </summary>
internal sealed class HybridLock
{
    private int readerCount;
    private int state;
    private readonly System.Threading.Mutex writerMutex = new System.Threading.Mutex();
    public HybridLock()
    {
    }

    public void EnterRead()
    {
        System.Threading.SpinWait spinner;
        spinner = default(System.Threading.SpinWait);
        // A reader is counted first and withdraws only while a writer holds state 2. When the
        // state is already 1 the CAS fails but readers still enter, so many readers share state 1.
        System.Threading.Interlocked.Increment(ref readerCount);
        while (System.Threading.Interlocked.CompareExchange(ref state, 1, 0) == 2) 
        {
            // Withdrawing the count while waiting lets a writer's spin on readerCount reach zero.
            // Without it, a reader and a writer could wait on each other forever.
            ExitRead();
            spinner.SpinOnce();
            System.Threading.Interlocked.Increment(ref readerCount);
        }
    }

    public void ExitRead()
    {
        // The last reader out returns the readers' state 1 to 0 and leaves a writer's 2 alone.
        if (System.Threading.Interlocked.Decrement(ref readerCount) == 0)
        {
            System.Threading.Interlocked.CompareExchange(ref state, 0, 1);
        }
    }

    public void EnterWrite()
    {
        // The mutex lets only one writer at a time claim state 2. The spin then waits until every
        // reader is gone.
        writerMutex.WaitOne();
        System.Threading.SpinWait spinner;
        spinner = default(System.Threading.SpinWait);
        // Setting state 2 before the spin makes new readers see 2 and back off, so the reader
        // count can only drain.
        System.Threading.Interlocked.Exchange(ref state, 2);
        while (System.Threading.Volatile.Read(ref readerCount) != 0) 
        {
            spinner.SpinOnce();
        }
    }

    public void ExitWrite()
    {
        // Returning state to 0 lets readers that are spinning succeed on their next
        // compare-exchange. The mutex must be released by the same thread that called EnterWrite.
        state = 0;
        writerMutex.ReleaseMutex();
    }
}

/// <summary>
/// Wraps a Graphics created from an image. It records the text hint it found so the object can be
/// restored before disposal. The setters and FillBackground need a live graphics object; after
/// ReleaseGraphics they throw NullReferenceException.
/// </summary>
internal sealed class GraphicsContext : System.IDisposable
{
    private bool disposed;
    private System.Drawing.Graphics graphics;
    /// <summary>
    /// Captured right after creation and written back in ReleaseGraphics, before the Graphics is
    /// disposed.
    /// </summary>
    private readonly System.Drawing.Text.TextRenderingHint originalTextHint;
    public GraphicsContext(ImageWrapper image) : this((System.Drawing.Image)image.GetBitmap())
    {
    }

    public GraphicsContext(System.Drawing.Image image)
    {
        graphics = System.Drawing.Graphics.FromImage(image);
        originalTextHint = graphics.TextRenderingHint;
    }

    public void Dispose()
    {
        ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag makes repeated Dispose calls harmless.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        ReleaseGraphics();
        disposed = true;
    }

    /// <summary>
    /// Can also be called directly. Setting graphics to null makes a later call, or a later
    /// Dispose, skip the restore and the dispose.
    /// </summary>
    public void ReleaseGraphics()
    {
        if (graphics != null)
        {
            graphics.TextRenderingHint = originalTextHint;
            graphics.Dispose();
            graphics = null;
        }
    }

    /// <summary>
    /// Applies only the anti-aliased text hint. Smoothing, interpolation and scale must be set
    /// separately.
    /// </summary>
    public void ApplyDefaults()
    {
        SetAntiAliasedText();
    }

    public void SetHighQualitySmoothing()
    {
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
    }

    public void SetAntiAliasedText()
    {
        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
    }

    public void SetHighQualityInterpolation()
    {
        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
    }

    public void ScaleBy(float factor)
    {
        graphics.ScaleTransform(factor, factor);
    }

    /// <summary>
    /// The brush is disposed in finally, so it is released even if the fill throws. The fill starts
    /// at the origin using only width and height.
    /// </summary>
    public void FillBackground(ArgbColor color, float x, float y, float width, float height)
    {
        System.Drawing.Brush brush = new System.Drawing.SolidBrush(color.ToDrawingColor());
        try
        {
            graphics.FillRectangle(brush, 0f, 0f, width, height);
        }
        finally
        {
            ((System.IDisposable)brush).Dispose();
        }
    }

    public System.Drawing.Graphics GetGraphics()
    {
        return graphics;
    }
}

/// <summary>
/// Reads a table of full entries followed by extra 16-bit values. Indices past the full entries
/// reuse the last entry's advance and take their second value from the extras.
/// </summary>
internal sealed class ColumnTable
{
    internal IfdEntryHeader[] headers;
    internal short[] extraValues;
    /// <summary>
    /// Reads headerCount entries first and then the extras, so the byte order in the reader must
    /// match this order. If totalCount is smaller than headerCount, the extras count is negative
    /// and the array allocation throws OverflowException.
    /// </summary>
    internal ColumnTable(BigEndianReader3 reader, int headerCount, int totalCount)
    {
        headers = new IfdEntryHeader[headerCount];
        int i;
        for (i = 0; i < headers.Length; i++)
        {
            headers[i] = new IfdEntryHeader(reader);
        }
        int extraCount = totalCount - headerCount;
        extraValues = new short[extraCount];
        for (int j = 0; j < extraValues.Length; j++)
        {
            extraValues[j] = reader.ReadBigInt16();
        }
    }

    /// <summary>
    /// For example, with 3 headers and 2 extras, index 1 returns headers[1], index 4 returns the
    /// last header's advance with extraValues[1], and index 6 returns the last advance with 0.
    /// </summary>
    internal IfdEntryHeader GetColumn(int index)
    {
        if (index < headers.Length)
        {
            return headers[index];
        }
        // Needs at least one full entry; with none, this index is -1 and throws.
        IfdEntryHeader last = headers[headers.Length - 1];
        short extra = 0;
        // Indices beyond the extras do not throw; they fall back to a value of 0.
        if (index - headers.Length < extraValues.Length)
        {
            extra = extraValues[index - headers.Length];
        }
        return new IfdEntryHeader(last.advance, extra);
    }
}

/// <summary>
/// Maps each format to its extensions and each extension back to every format that uses it. Both
/// maps are filled once, by the static constructor, and are only read afterwards.
/// </summary>
[SingleUseAttribute]
internal static class FormatRegistry
{
    /// <summary>
    /// Each format key maps to its extension list. Every value array is created in the static
    /// constructor and never modified afterwards.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<SelneNo.FileFormat, string[]> extensionsByFormat;
    /// <summary>
    /// Each extension key maps to a list sorted with FileFormatOrderComparer. An extension listed
    /// under several formats collects all of them here.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SelneNo.FileFormat>> formatsByExtension;
    static FormatRegistry()
    {
        System.Collections.Generic.Dictionary<SelneNo.FileFormat, string[]> table = new System.Collections.Generic.Dictionary<SelneNo.FileFormat, string[]>();
        table.Add(SelneNo.FileFormat.Apng, new string[]
        {
            StringTable.GetString(1522538912),
            StringTable.GetString(1522538901)
        });
        table.Add(SelneNo.FileFormat.Avif, new string[]
        {
            StringTable.GetString(1522538905),
            StringTable.GetString(1522538893)
        });
        table.Add(SelneNo.FileFormat.BigTiff, new string[]
        {
            StringTable.GetString(1522538608),
            StringTable.GetString(1522538596),
            StringTable.GetString(1522538601),
            StringTable.GetString(1522538578)
        });
        table.Add(SelneNo.FileFormat.Bmp, new string[]
        {
            StringTable.GetString(1522538567)
        });
        table.Add(SelneNo.FileFormat.Cdr, new string[]
        {
            StringTable.GetString(1522538568)
        });
        table.Add(SelneNo.FileFormat.Cmx, new string[]
        {
            StringTable.GetString(1522538557)
        });
        // Custom and Unknown are registered so that IsKnownFormat reports true for them.
        table.Add(SelneNo.FileFormat.Custom, new string[]
        {
            string.Empty
        });
        table.Add(SelneNo.FileFormat.Dicom, new string[]
        {
            StringTable.GetString(1522538534),
            StringTable.GetString(1522538517)
        });
        table.Add(SelneNo.FileFormat.Djvu, new string[]
        {
            StringTable.GetString(1522538526),
            StringTable.GetString(1522538498)
        });
        table.Add(SelneNo.FileFormat.Dng, new string[]
        {
            StringTable.GetString(1522538743)
        });
        table.Add(SelneNo.FileFormat.Dxf, new string[]
        {
            StringTable.GetString(1522683200)
        });
        table.Add(SelneNo.FileFormat.Emf, new string[]
        {
            StringTable.GetString(1522538744)
        });
        table.Add(SelneNo.FileFormat.Emz, new string[]
        {
            StringTable.GetString(1522538733)
        });
        table.Add(SelneNo.FileFormat.Eps, new string[]
        {
            StringTable.GetString(1522538710)
        });
        table.Add(SelneNo.FileFormat.FOdg, new string[]
        {
            StringTable.GetString(1522538715)
        });
        table.Add(SelneNo.FileFormat.Gif, new string[]
        {
            StringTable.GetString(1522538703)
        });
        table.Add(SelneNo.FileFormat.Html5Canvas, new string[]
        {
            StringTable.GetString(1522538672)
        });
        table.Add(SelneNo.FileFormat.Ico, new string[]
        {
            StringTable.GetString(1522538660)
        });
        table.Add(SelneNo.FileFormat.Jpeg, new string[]
        {
            StringTable.GetString(1522538665),
            StringTable.GetString(1522538653)
        });
        table.Add(SelneNo.FileFormat.Jpeg2000, new string[]
        {
            StringTable.GetString(1522538630),
            StringTable.GetString(1522538635),
            StringTable.GetString(1522539388),
            StringTable.GetString(1522539362)
        });
        table.Add(SelneNo.FileFormat.Odg, new string[]
        {
            StringTable.GetString(1522539346)
        });
        table.Add(SelneNo.FileFormat.Otg, new string[]
        {
            StringTable.GetString(1522539335)
        });
        table.Add(SelneNo.FileFormat.Pdf, new string[]
        {
            StringTable.GetString(1522539336)
        });
        // Png reuses the same first extension entry as Apng, so that extension maps to both
        // formats. Tiff and BigTiff share two entries in the same way.
        table.Add(SelneNo.FileFormat.Png, new string[]
        {
            StringTable.GetString(1522538912)
        });
        table.Add(SelneNo.FileFormat.Psd, new string[]
        {
            StringTable.GetString(1522761003)
        });
        table.Add(SelneNo.FileFormat.Svg, new string[]
        {
            StringTable.GetString(1522539325)
        });
        table.Add(SelneNo.FileFormat.Svgz, new string[]
        {
            StringTable.GetString(1522539302)
        });
        table.Add(SelneNo.FileFormat.Tga, new string[]
        {
            StringTable.GetString(1522539306)
        });
        table.Add(SelneNo.FileFormat.Tiff, new string[]
        {
            StringTable.GetString(1522538608),
            StringTable.GetString(1522538596)
        });
        table.Add(SelneNo.FileFormat.Unknown, new string[]
        {
            string.Empty
        });
        table.Add(SelneNo.FileFormat.Webp, new string[]
        {
            StringTable.GetString(1522539295)
        });
        table.Add(SelneNo.FileFormat.Wmf, new string[]
        {
            StringTable.GetString(1522539267)
        });
        table.Add(SelneNo.FileFormat.Wmz, new string[]
        {
            StringTable.GetString(1522539508)
        });
        extensionsByFormat = table;
        formatsByExtension = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SelneNo.FileFormat>>();
        System.Collections.Generic.List<SelneNo.FileFormat> formats;
        FileFormatOrderComparer comparer = new FileFormatOrderComparer();
        SelneNo.FileFormat format;
        System.Collections.Generic.List<SelneNo.FileFormat> existing;
        foreach (System.Collections.Generic.KeyValuePair<SelneNo.FileFormat, string[]> entry in extensionsByFormat)
        {
            format = entry.Key;
            formats = new System.Collections.Generic.List<SelneNo.FileFormat>(1)
            {
                format
            };
            foreach (string extension in entry.Value)
            {
                // The extension is already mapped. Formats not yet in its list are appended
                // without duplicates, and the list is re-sorted so its order does not depend on
                // the order in which the dictionary is enumerated.
                if (formatsByExtension.TryGetValue(extension, out existing))
                {
                    foreach (SelneNo.FileFormat item in formats)
                    {
                        if (!existing.Contains(item))
                        {
                            existing.Add(item);
                        }
                    }
                    existing.Sort((System.Collections.Generic.IComparer<SelneNo.FileFormat>)comparer);
                    continue;
                }
                // The first sighting of an extension stores a copy of the one-format list. Later
                // formats that share the extension then extend only this copy.
                formatsByExtension[extension] = new System.Collections.Generic.List<SelneNo.FileFormat>(formats);
            }
            formats.Sort((System.Collections.Generic.IComparer<SelneNo.FileFormat>)comparer);
        }
    }

    /// <summary>
    /// Trims and lowercases the input. Null, blank or unmapped input returns null, and a match
    /// returns a new list so callers cannot reorder or edit the registry. For example, " X " is
    /// looked up as "x".
    /// </summary>
    public static System.Collections.Generic.List<SelneNo.FileFormat> GetFormatsByExtension(string extension)
    {
        string key = extension?.Trim().ToLower();
        System.Collections.Generic.List<SelneNo.FileFormat> formats;
        if (string.IsNullOrEmpty(key) || !formatsByExtension.TryGetValue(key, out formats))
        {
            return null;
        }
        return new System.Collections.Generic.List<SelneNo.FileFormat>((System.Collections.Generic.IEnumerable<SelneNo.FileFormat>)formats);
    }

    /// <summary>
    /// Checks the format-to-extension map, so only formats added in the static constructor return
    /// true.
    /// </summary>
    [SingleUseAttribute]
    public static bool IsKnownFormat(SelneNo.FileFormat format)
    {
        return extensionsByFormat.ContainsKey(format);
    }
}

/// <summary>
/// Splits and joins 32-bit integers by byte through BitConverter, which follows the machine's byte
/// order.
/// </summary>
internal sealed class EndianHelper
{
    public EndianHelper()
    {
    }

    /// <summary>
    /// On a little-endian machine, 0x12345678 gives highest 0x12, high 0x34, low 0x56 and lowest
    /// 0x78.
    /// </summary>
    public static void SplitInt32(int value, out byte highest, out byte high, out byte low, out byte lowest)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);
        highest = bytes[3];
        high = bytes[2];
        low = bytes[1];
        lowest = bytes[0];
    }

    /// <summary>
    /// Rebuilds the array in the order SplitInt32 read it, so splitting a value and then joining it
    /// returns the same value on the same machine.
    /// </summary>
    public static int JoinInt32(byte highest, byte high, byte low, byte lowest)
    {
        return System.BitConverter.ToInt32(new byte[]
        {
            lowest,
            low,
            high,
            highest
        }, 0);
    }
}

/// <summary>
/// Adapts a SerializationBinder to ITypeBinder. Type lookup is forwarded to the wrapped binder.
/// </summary>
internal sealed class SerializationBinderAdapter : ITypeBinder
{
    public readonly System.Runtime.Serialization.SerializationBinder binder;
    public SerializationBinderAdapter(System.Runtime.Serialization.SerializationBinder innerBinder)
    {
        binder = innerBinder;
    }

    public System.Type BindToType(string assemblyName, string typeName)
    {
        return binder.BindToType(assemblyName, typeName);
    }

    /// <summary>
    /// Reports no names: both outputs are always null.
    /// </summary>
    public void SplitName(System.Type serializedType, out string assemblyName, out string typeName)
    {
        assemblyName = null;
        typeName = null;
    }
}

/// <summary>
/// Writes the container through the base writer. The channel section is built by encoding glyphs
/// into separate streams, and the mask section contributes only a header.
/// </summary>
internal sealed class ImageDataWriter : ContainerWriter
{
    private ISegmentSink segmentSink;
    public ImageDataWriter(TrueTypeFont font, System.IO.Stream stream, DocumentBase.EncodingOptions options, ISegmentSink sink) : base(font, stream, options)
    {
        segmentSink = sink;
    }

    /// <summary>
    /// Requires the table directory and its header first, because Encode reads the index format
    /// from that header. The sink is given Add(null) before the base write and Remove(null) after
    /// it.
    /// </summary>
    public override void WriteContainer()
    {
        if (Context.GetTableDirectory() == null || Context.GetTableDirectory().GetHeader() == null)
        {
            throw new ParseException4(StringTable.GetString(1522877285));
        }
        segmentSink.Add(null);
        base.WriteContainer();
        segmentSink.Remove(null);
    }

    /// <summary>
    /// Writes the channel section's data and then the mask section's entry. totalSize grows by each
    /// header's second offset: the encoded length for the channel section and 0 for the mask
    /// section.
    /// </summary>
    protected override void WriteFlagChunks(System.IO.MemoryStream output, ByteSink directory, ref uint totalSize)
    {
        PathEncoderBase.ChunkHeader header = CreateChannelSection(output, Context.GetTableDirectory().Tables[StringTable.GetString(1523050944)]);
        WriteEntry(header, directory);
        totalSize = totalSize + header.GetSecondOffset();
        header = CreateMaskSection(output, Context.GetTableDirectory().Tables[StringTable.GetString(1523050933)]);
        WriteEntry(header, directory);
        totalSize = totalSize + header.GetSecondOffset();
    }

    /// <summary>
    /// Encodes the table into the output, then records the encoded length as the second offset and
    /// the table's decompressed size as the offset.
    /// </summary>
    protected PathEncoderBase.ChunkHeader CreateChannelSection(System.IO.MemoryStream output, DataBlock4 table)
    {
        PathEncoderBase.ChunkHeader header = new PathEncoderBase.ChunkHeader();
        byte[] encoded;
        byte kind;
        uint encodedSize;
        Encode((object)table as GlyphTable, out encoded, out encodedSize);
        uint originalSize;
        byte[] rawData;
        uint compressedSize;
        table.ReadDecompressedData(out rawData, out originalSize, out compressedSize);
        kind = GetNameCode(StringTable.GetString(1523050944));
        header.SetKind(kind);
        header.SetSecondOffset(encodedSize);
        header.SetOffset(originalSize);
        output.Write(encoded, 0, encoded.Length);
        return header;
    }

    /// <summary>
    /// Writes no bytes to the output. The header only records the kind and the decompressed size,
    /// with a second offset of 0.
    /// </summary>
    protected PathEncoderBase.ChunkHeader CreateMaskSection(System.IO.MemoryStream output, DataBlock4 table)
    {
        PathEncoderBase.ChunkHeader header = new PathEncoderBase.ChunkHeader();
        byte kind;
        uint originalSize;
        byte[] rawData;
        uint compressedSize;
        table.ReadDecompressedData(out rawData, out originalSize, out compressedSize);
        kind = GetNameCode(StringTable.GetString(1523050933));
        header.SetKind(kind);
        header.SetOffset(originalSize);
        header.SetSecondOffset(0u);
        return header;
    }

    /// <summary>
    /// Writes each glyph into its own group of streams, packs the explicit-bounds flags into a
    /// bitmap, and then writes a header of stream lengths followed by the streams in the same
    /// order. Each section's position is therefore the sum of the lengths before it.
    /// </summary>
    protected void Encode(GlyphTable glyphTable, out byte[] data, out uint size)
    {
        data = null;
        size = 0u;
        // The glyph count comes from the owner's page count. It sizes both the glyph loop and the
        // explicit-bounds flags.
        int glyphCount = glyphTable.GetContainer().GetOwner().GetPageCount();
        bool[] explicitBounds = new bool[glyphCount];
        using (System.IO.MemoryStream glyphStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream pointFlagStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream pointCountStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream contourCountStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream compositeStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream reservedStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream boundsStream = new System.IO.MemoryStream())
        using (System.IO.MemoryStream instructionStream = new System.IO.MemoryStream())
        {
            ImageDataWriter.ChannelStreams streams = new ImageDataWriter.ChannelStreams(
                new ByteSink(glyphStream, false),
                new ByteSink(pointFlagStream, false),
                new ByteSink(pointCountStream, false),
                new ByteSink(contourCountStream, false),
                new ByteSink(compositeStream, false),
                new ByteSink(reservedStream, false),
                new ByteSink(boundsStream, false),
                new ByteSink(instructionStream, false),
                explicitBounds);
            // A missing glyph stops encoding with an error naming its index, so every index from
            // zero to the count must resolve.
            for (uint glyphIndex = 0u; glyphIndex < glyphCount; glyphIndex++)
            {
                Drawable glyph = glyphTable.GetGlyph(glyphIndex);
                if (glyph == null)
                {
                    throw new ParseException4(string.Format(StringTable.GetString(1522877257), (object)glyphIndex));
                }
                WriteGlyph(glyph, glyphIndex, streams);
            }
            // Rounds the flag count up to whole 32-bit words. For example, 33 glyphs give 4 ×
            // floor(64/32) = 8 bytes, and 32 glyphs give 4 bytes.
            uint bitmapSize = (uint)(4d * System.Math.Floor((glyphCount + 31) / 32d));
            byte[] bitmap = new byte[(int)bitmapSize];
            PackBits(streams.channelEnabled, bitmap);
            using (System.IO.MemoryStream output = new System.IO.MemoryStream())
            {
                using (ByteSink header = new ByteSink(output, false))
                {
                    // The header holds a 32-bit zero, the glyph count and the index format,
                    // followed by seven lengths in the order CopyAll writes the streams.
                    header.WriteFixed32(0f);
                    header.WriteUInt16((ushort)glyphCount);
                    header.WriteUInt16((ushort)Context.GetTableDirectory().GetHeader().GetIndexFormat());
                    header.WriteOffset((uint)contourCountStream.Length);
                    header.WriteOffset((uint)pointCountStream.Length);
                    header.WriteOffset((uint)pointFlagStream.Length);
                    header.WriteOffset((uint)glyphStream.Length);
                    header.WriteOffset((uint)compositeStream.Length);
                    // The bitmap is written just before the bounds stream, so its size is counted
                    // into this length.
                    header.WriteOffset((uint)(bitmapSize + boundsStream.Length));
                    header.WriteOffset((uint)instructionStream.Length);
                }
                // Moves past the header so the stream bodies are appended after it.
                output.Seek(0L, System.IO.SeekOrigin.End);
                // Each sink was left at its end after writing. Rewinding lets CopyStream read
                // every stream from its first byte.
                streams.ResetStreams();
                streams.CopyAll(output, bitmap, bitmapSize);
                // MemoryStream.ToArray still works after Close, so the bytes are taken after the
                // stream is closed.
                output.Close();
                data = output.ToArray();
                size = (uint)data.Length;
            }
        }
    }

    /// <summary>
    /// Writes -1 as the contour count for composite glyphs and the real count for the others. A
    /// simple glyph with no contours writes nothing else.
    /// </summary>
    private void WriteGlyph(Drawable glyph, uint glyphIndex, ImageDataWriter.ChannelStreams streams)
    {
        PathEncoderBase.IPathSource source = CreatePathSource(glyph);
        if (!((object)glyph is CompositeGlyph))
        {
            int contourCount = source.GetFigureCount();
            streams.contourCountStream.WriteInt16((short)contourCount);
            if (contourCount == 0)
            {
                return;
            }
            WriteSimpleGlyph(glyph, glyphIndex, source, streams);
            return;
        }
        streams.contourCountStream.WriteInt16(-1);
        WriteCompositeGlyph((object)glyph as CompositeGlyph, glyphIndex, source, streams);
    }

    /// <summary>
    /// An empty path is allowed only if the glyph's stored bounds are all zero. Bounds are written
    /// only when the computed box differs from the stored one, and that case is marked in the flag
    /// array.
    /// </summary>
    private void WriteSimpleGlyph(Drawable glyph, uint glyphIndex, PathEncoderBase.IPathSource source, ImageDataWriter.ChannelStreams streams)
    {
        BoundsBox bounds, glyphBounds;
        if (source.IsEmpty())
        {
            glyphBounds = glyph.GetBounds();
            if (glyphBounds.GetLeft() != 0d || glyphBounds.GetRight() != 0d || glyphBounds.GetTop() != 0d || glyphBounds.GetBottom() != 0d)
            {
                throw new ParseException4(StringTable.GetString(1522877227));
            }
        }
        // The bounds are written as four 16-bit values in the order left, top, right, bottom; the
        // cast drops any fraction.
        bounds = source.GetBounds();
        if (!bounds.IsSameAs(glyph.GetBounds()))
        {
            streams.channelEnabled[(int)glyphIndex] = true;
            streams.boundsStream.WriteInt16((short)bounds.GetLeft());
            streams.boundsStream.WriteInt16((short)bounds.GetTop());
            streams.boundsStream.WriteInt16((short)bounds.GetRight());
            streams.boundsStream.WriteInt16((short)bounds.GetBottom());
        }
        int i;
        byte[] instructions;
        // One count per figure goes to the point-count stream, and every point goes to the flag
        // and glyph streams.
        ushort[] figureLengths = source.GetFigureLengths();
        for (i = 0; i < figureLengths.Length; i++)
        {
            WriteCount(figureLengths[i], streams.pointCountStream);
        }
        GlyphTable.GlyphPoint[] segments = source.GetSegments();
        foreach (GlyphTable.GlyphPoint point in segments)
        {
            WriteSegment(point, streams.pointFlagStream, streams.glyphStream);
        }
        {
            // The instruction length is always written, even when it is zero, but the bytes are
            // written only when there are some.
            instructions = source.GetData();
            WriteCount(instructions.Length, streams.glyphStream);
            if (instructions.Length != 0)
            {
                streams.instructionStream.WriteBytes(instructions);
            }
        }
    }

    /// <summary>
    /// Composite glyphs always record explicit bounds. For each component they write flags, the
    /// glyph id, two arguments and four 2.14 matrix values.
    /// </summary>
    private void WriteCompositeGlyph(CompositeGlyph glyph, uint glyphIndex, PathEncoderBase.IPathSource source, ImageDataWriter.ChannelStreams streams)
    {
        ushort flags;
        GlyphComponent component;
        int i;
        BoundsBox bounds = glyph.GetBounds();
        // The composite path always marks explicit bounds, even when they match the stored ones.
        streams.channelEnabled[(int)glyphIndex] = true;
        streams.boundsStream.WriteInt16((short)bounds.GetLeft());
        streams.boundsStream.WriteInt16((short)bounds.GetTop());
        streams.boundsStream.WriteInt16((short)bounds.GetRight());
        streams.boundsStream.WriteInt16((short)bounds.GetBottom());
        byte[] instructions = source.GetData();
        for (i = 0; i < glyph.GetComponents().Count; i++)
        {
            component = glyph.GetComponents()[i];
            flags = 0;
            if ((component.GetFlags() & 1) != 0)
            {
                flags |= 1;
            }
            // Bit 128 is set for every component, and a component always writes four 2.14 values
            // below. Bit 1 and bit 2 are copied from the component's own flags.
            flags |= 128;
            if ((component.GetFlags() & 2) != 0)
            {
                flags |= 2;
            }
            // Bit 32 marks every component except the last. Only the last can carry bit 256, which
            // is set when instructions follow.
            if (i < glyph.GetComponents().Count - 1)
            {
                flags |= 32;
            }
            else if (instructions.Length != 0)
            {
                flags |= 256;
            }
            streams.flags.WriteUInt16(flags);
            UIntValue glyphId = (object)component.GetGlyph().GetStyle().GetIdentifier() as UIntValue;
            if (glyphId == null)
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522877420), (object)glyphIndex));
            }
            streams.flags.WriteUInt16((ushort)glyphId.GetValue());
            short argument1 = component.GetArgument1();
            short argument2 = component.GetArgument2();
            // With bit 1 set, the arguments are written as 16-bit values; otherwise each is cut to
            // one byte, so a value such as 300 becomes 44.
            if ((flags & 1) != 0)
            {
                streams.flags.WriteInt16(argument1);
                streams.flags.WriteInt16(argument2);
            }
            else
            {
                streams.flags.WriteByte((byte)argument1);
                streams.flags.WriteByte((byte)argument2);
            }
            // Four matrix values in the order X scale, the two cross terms, then Y scale.
            streams.flags.WriteFixed2Dot14(component.GetTransform().GetScaleX());
            streams.flags.WriteFixed2Dot14(component.GetTransform().GetScale01());
            streams.flags.WriteFixed2Dot14(component.GetTransform().GetScale10());
            streams.flags.WriteFixed2Dot14(component.GetTransform().GetScaleY());
        }
        // Unlike the simple path, the length is written only when instructions exist, which
        // matches bit 256 on the last component.
        if (instructions.Length != 0)
        {
            WriteCount(instructions.Length, streams.glyphStream);
            streams.instructionStream.WriteBytes(instructions);
        }
    }

    /// <summary>
    /// Packs the flags most-significant bit first. Flag 0 sets 0x80 in byte 0, and flag 9 sets 0x40
    /// in byte 1.
    /// </summary>
    private void PackBits(bool[] bits, byte[] bitmap)
    {
        for (int i = 0; i < bits.Length; i++)
        {
            if (bits[i])
            {
                int byteIndex = (int)System.Math.Floor(i / 8d);
                int bitIndex = 7 - i % 8;
                bitmap[byteIndex] = (byte)(bitmap[byteIndex] | (byte)System.Math.Pow(2d, (double)bitIndex));
            }
        }
    }

    /// <summary>
    /// Groups the sinks and the explicit-bounds flags passed to each glyph writer. The composite
    /// sink is stored in the field named flags.
    /// </summary>
    private sealed class ChannelStreams
    {
        public ByteSink glyphStream;
        public ByteSink pointFlagStream;
        public ByteSink pointCountStream;
        public ByteSink contourCountStream;
        public ByteSink flags;
        public ByteSink reservedStream;
        public ByteSink boundsStream;
        public ByteSink instructionStream;
        public bool[] channelEnabled;
        public ChannelStreams(ByteSink glyph, ByteSink pointFlag, ByteSink pointCount, ByteSink contourCount, ByteSink composite, ByteSink reserved, ByteSink bounds, ByteSink instruction, bool[] enabled)
        {
            glyphStream = glyph;
            pointFlagStream = pointFlag;
            pointCountStream = pointCount;
            contourCountStream = contourCount;
            flags = composite;
            reservedStream = reserved;
            boundsStream = bounds;
            instructionStream = instruction;
            channelEnabled = enabled;
        }

        /// <summary>
        /// Rewinds each sink that CopyAll reads, so that each copy starts at the beginning.
        /// </summary>
        public void ResetStreams()
        {
            contourCountStream.SeekTo(0L);
            pointCountStream.SeekTo(0L);
            pointFlagStream.SeekTo(0L);
            glyphStream.SeekTo(0L);
            flags.SeekTo(0L);
            boundsStream.SeekTo(0L);
            instructionStream.SeekTo(0L);
        }

        /// <summary>
        /// The copy order must match the length order in Encode's header. The bitmap goes between
        /// the composite stream and the bounds stream.
        /// </summary>
        public void CopyAll(System.IO.Stream output, byte[] bitmap, uint bitmapSize)
        {
            CopyStream(contourCountStream.GetStream(), output);
            CopyStream(pointCountStream.GetStream(), output);
            CopyStream(pointFlagStream.GetStream(), output);
            CopyStream(glyphStream.GetStream(), output);
            CopyStream(flags.GetStream(), output);
            output.Seek(0L, System.IO.SeekOrigin.End);
            output.Write(bitmap, 0, (int)bitmapSize);
            CopyStream(boundsStream.GetStream(), output);
            CopyStream(instructionStream.GetStream(), output);
        }

        /// <summary>
        /// Copies from the current position for a length equal to the full stream length, which is
        /// why ResetStreams must run first.
        /// </summary>
        private void CopyStream(System.IO.Stream source, System.IO.Stream target)
        {
            byte[] buffer = new byte[source.Length];
            source.Read(buffer, 0, buffer.Length);
            target.Write(buffer, 0, buffer.Length);
        }
    }
}

/// <summary>
/// Holds working tables, bounds and a checksum for a predictor. The array fields are public, and
/// the two Initialize methods reallocate them.
/// </summary>
internal sealed class PredictorState
{
    public uint[,] counts;
    public uint[,] costs;
    public int[] indices;
    public PaddedGrid3D<bool> mask;
    public int[] offsets;
    public uint[,] previousCounts;
    public uint[,] previousCosts;
    public int[] previousIndices;
    public DecodeState4[,] cells;
    public bool isReady;
    public uint lowBound;
    public uint highBound;
    private int[,,] weights;
    private int[,] matrix;
    private LayerChannelState model;
    private int minX;
    private int maxX;
    private int minY;
    private int maxY;
    private uint checksum;
    public PredictorState()
    {
    }

    public int[,,] GetWeights()
    {
        return weights;
    }

    public void SetWeights(int[,,] value)
    {
        weights = value;
    }

    public int[,] GetMatrix()
    {
        return matrix;
    }

    public void SetMatrix(int[,] value)
    {
        matrix = value;
    }

    public LayerChannelState GetModel()
    {
        return model;
    }

    public void SetModel(LayerChannelState value)
    {
        model = value;
    }

    public int GetMinX()
    {
        return minX;
    }

    public void SetMinX(int value)
    {
        minX = value;
    }

    public int GetMaxX()
    {
        return maxX;
    }

    public void SetMaxX(int value)
    {
        maxX = value;
    }

    public int GetMinY()
    {
        return minY;
    }

    public void SetMinY(int value)
    {
        minY = value;
    }

    public int GetMaxY()
    {
        return maxY;
    }

    public void SetMaxY(int value)
    {
        maxY = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    /// <summary>
    /// Allocates the previous-row tables as 3 rows by size + 64 columns, and sets every byte of the
    /// supplied array to 64. For example, size 100 gives 3 × 164 entries.
    /// </summary>
    public void InitializeFrequencies(int size, byte[] values)
    {
        previousCosts = new uint[3, size + 64];
        previousCounts = new uint[3, size + 64];
        previousIndices = new int[size + 64];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = 64;
        }
    }

    /// <summary>
    /// Does the same as InitializeFrequencies, but for the current tables, leaving the previous-row
    /// tables untouched.
    /// </summary>
    public void InitializeCounts(int size, byte[] values)
    {
        costs = new uint[3, size + 64];
        counts = new uint[3, size + 64];
        indices = new int[size + 64];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = 64;
        }
    }

    /// <summary>
    /// Returns 1 or 0 rather than a bool. The minimum bounds are inclusive and the maximum bounds
    /// exclusive: with minX 0 and maxX 10, x = 9 returns 1 and x = 10 returns 0.
    /// </summary>
    public int IsInBounds(int x, int y)
    {
        if (y < GetMinY() || y >= GetMaxY() || x < GetMinX() || x >= GetMaxX())
        {
            return 0;
        }
        return 1;
    }
}
