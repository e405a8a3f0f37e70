/*
 * Holds several internal helpers. A record reader pulls length-prefixed records from a stream and
 * wraps each payload in an image-entry object. An abstract object parser reads members either in
 * one pass or in a resumable form, keeping its progress and buffered member results in the writer
 * state. A report writer chooses an element name from a shape's cell state and writes its style
 * parts in a fixed order. A TIFF saver prepares bitmaps for the chosen compression and, for
 * multi-frame output, needs Save, then AppendFrame for each further page, then Finish, then
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

internal sealed class RecordReader
{
    private readonly Stream stream;

    public RecordReader(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Reads a length with flags, then one kind byte, then length minus one payload bytes, so the
    /// length counts the kind byte. A length of 5 gives the kind byte plus a 4-byte data array. It
    /// returns null when the end-of-stream flag is set and throws IOException on the end-of-heap
    /// flag or a bad length.
    /// </summary>
    public IImageEntry ReadRecord()
    {
        byte[] data;
        BinaryStreamUtil.ReadFlags flags;
        bool compressed;
        RecordKind4 kind;
        uint length = BinaryStreamUtil.aqyl(stream, out flags);
        if ((flags & BinaryStreamUtil.ReadFlags.EndOfStream) == BinaryStreamUtil.ReadFlags.EndOfStream)
        {
            return null;
        }

        if ((flags & BinaryStreamUtil.ReadFlags.EndOfHeap) == BinaryStreamUtil.ReadFlags.EndOfHeap)
        {
            throw new IOException(StringTable.cgza(1246070706));
        }

        // Only the compressed-values flag bit is carried into the entry. The other flags have
        // already been handled above.
        compressed = (flags & BinaryStreamUtil.ReadFlags.CompressedValues) == BinaryStreamUtil.ReadFlags.CompressedValues;
        byte kindByte = BinaryStreamUtil.aqyl(stream);
        // The zero test must come first in this short-circuit chain. With length 0, the unsigned
        // length - 1 would wrap to uint.MaxValue. The remaining-bytes check only runs on seekable
        // streams, so a truncated non-seekable stream fails later inside the payload read instead.
        if (length == 0 || length > int.MaxValue ||
            (stream.CanSeek && length - 1 > stream.Length - stream.Position))
        {
            throw new IOException();
        }

        data = new byte[(int) length - 1];
        BinaryStreamUtil.aqyl(stream, data);
        kind = (RecordKind4) kindByte;
        // The DocumentInfo kind gets its own entry type, and every other kind keeps its kind value
        // in the general entry.
        if (kind == RecordKind4.DocumentInfo)
        {
            return new ImageEntry(compressed, data);
        }

        return new IImageEntry(kind, compressed, data);
    }
}

internal sealed class FontState
{
    internal readonly bool Bold;
    internal readonly bool Italic;
    internal readonly bool Underline;
    internal readonly bool Strikethrough;
    internal readonly bool Hidden;
    internal readonly int FontSize;
    internal readonly bool SmallCaps;
    internal readonly ZenbeMex.Font TextFont;
    internal readonly bool AllCaps;
    internal readonly bool Outline;

    /// <summary>
    /// The parameter order differs from the field order: allCaps comes fifth, before fontSize, and
    /// hidden follows fontSize. Positional callers must follow this signature, not the field list.
    /// </summary>
    internal FontState(bool bold, bool italic, bool underline, bool strikethrough, bool allCaps, int fontSize,
        bool hidden, bool smallCaps, ZenbeMex.Font font, bool outline)
    {
        Bold = bold;
        Italic = italic;
        Underline = underline;
        AllCaps = allCaps;
        Strikethrough = strikethrough;
        FontSize = fontSize;
        Hidden = hidden;
        SmallCaps = smallCaps;
        TextFont = font;
        Outline = outline;
    }
}

/// <summary>
/// Subclasses supply the start-of-object hook, the reading of descriptor-bound values and object
/// creation. This base drives the member loop and buffers member results in rented arrays inside
/// the writer state.
/// </summary>
internal abstract class RecordParser2<T> : ObjectWriter<T>
{
    protected RecordParser2()
    {
    }

    internal sealed override bool IsSupported()
    {
        return true;
    }
    /// <summary>
    /// Single-pass reading that runs until EndObject. A name flagged skip has its value skipped. A
    /// name bound to a descriptor has its value read through ReadValue only when the descriptor is
    /// variable. Other names whose member answers dlrs are recorded with reader position data for
    /// later use, and their values are then skipped.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ReadObject(ref WriterState state, ref ValueReader reader, SerializationContext context)
    {
        BeginObject(ref state, context);
        while (true)
        {
            DictionaryHelper.dlud(ref reader);
            if (reader.amzv() == ValueKind.EndObject)
            {
                break;
            }

            RenderState2 renderState;
            FiveTuple<MemberWriter, okv, long, byte[], string>[] grown;
            int slot;
            ReadOnlyBuffer<byte> name;
            MemberWriter member;
            ParameterDescriptor descriptor;
            FiveTuple<MemberWriter, okv, long, byte[], string>[] previous;
            bool skip;
            name = ByteChecker.bsje(ref state, ref reader, context, out skip);
            if (skip)
            {
                DictionaryHelper.dlue(ref reader);
                state.bwei.cpdd();
            }
            else if (TryBindMember(name, ref state, context, out member, out descriptor))
            {
                DictionaryHelper.dlud(ref reader);
                if (!descriptor.IsVariable())
                {
                    reader.anaf();
                    state.bwei.cpdc();
                }
                else
                {
                    ReadValue(ref state, ref reader, descriptor);
                    state.bwei.cpdc();
                }
            }
            else
            {
                if (member.dlrs())
                {
                    renderState = state.bwei.cpcw;
                    if (renderState.handlers == null)
                    {
                        // Math.Max keeps the first rental at one slot or more. With a count of
                        // zero, growth then goes 1, 2, 4 rather than staying at an empty array
                        // that doubling could never enlarge.
                        renderState.handlers = ArrayBufferFactory<FiveTuple<MemberWriter, okv, long, byte[], string>>.GetInstance().Rent(System.Math.Max(1,
                            state.bwei.cpcn.fkpp.GetLength()));
                    }
                    else if (renderState.index == renderState.handlers.Length)
                    {
                        grown = ArrayBufferFactory<FiveTuple<MemberWriter, okv, long, byte[], string>>.GetInstance().Rent(renderState.handlers.Length * 2);
                        renderState.handlers.CopyTo(grown, 0);
                        previous = renderState.handlers;
                        renderState.handlers = grown;
                        // The old array is returned only after CopyTo has finished, because once
                        // returned it can be handed out again.
                        ArrayBufferFactory<FiveTuple<MemberWriter, okv, long, byte[], string>>.GetInstance().Return(previous, true);
                    }

                    FiveTuple<MemberWriter, okv, long, byte[], string>[] pending = renderState.handlers;
                    RenderState2 target = renderState;
                    slot = target.index;
                    target.index = slot + 1;
                    pending[slot] = new FiveTuple<MemberWriter, okv, long, byte[], string>(member, reader.anab(), reader.amzr(),
                        state.bwei.cpci,
                        state.bwei.cpcj);
                }

                DictionaryHelper.dlue(ref reader);
                state.bwei.cpdd();
            }
        }
    }
    /// <summary>
    /// A resumable form of ReadObject. Progress is kept in state.bwei.cpcg (None, ObjectStarted,
    /// NameRead, ValueStarted). It returns false when the reader runs out of data, so a later call
    /// with more input continues from the saved step. It returns true on EndObject.
    /// </summary>
    private bool TryReadObject(ref WriterState state, ref ValueReader reader, SerializationContext context)
    {
        while (true)
        {
            if (state.bwei.cpcg == jyz.None)
            {
                if (!reader.anac())
                {
                    return false;
                }

                state.bwei.cpcg = jyz.ObjectStarted;
            }

            bool skip;
            ReadOnlyBuffer<byte> name;
            MemberWriter member;
            ParameterDescriptor descriptor;
            if (state.bwei.cpcg < jyz.NameRead)
            {
                if (reader.amzv() == ValueKind.EndObject)
                {
                    return true;
                }

                name = ByteChecker.bsje(ref state, ref reader, context, out skip);
                if (skip)
                {
                    DictionaryHelper.dlue(ref reader);
                    state.bwei.cpdd();
                    continue;
                }

                if (TryBindMember(name, ref state, context, out member, out descriptor))
                {
                    // TryBindMember returns true for the descriptor path. Clearing member leaves
                    // exactly one of the two set, and the checks below use that to choose the
                    // branch.
                    member = null;
                }

                state.bwei.cpcg = jyz.NameRead;
            }
            else
            {
                // Resuming after the name was read: the descriptor and member that TryBindMember
                // stored in state are restored here instead of reading the name again.
                descriptor = state.bwei.cpcw.options;
                member = state.bwei.cpcf;
            }

            if (descriptor != null)
            {
                if (TryReadDescriptorValue(ref state, ref reader, descriptor))
                {
                    continue;
                }

                return false;
            }

            // A member value that cannot finish yet leaves the loop and reports false, with the
            // saved step kept for the next call.
            if (!TryReadMemberValue(ref state, ref reader, member))
            {
                break;
            }
        }

        return false;
    }
    /// <summary>
    /// A non-variable descriptor needs only amzl to succeed at one level deeper than cpcl. A
    /// variable one first needs dlua to succeed, and then ValueStarted is saved so that a resumed
    /// call goes straight to ReadValue without repeating that check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool TryReadDescriptorValue(ref WriterState state, ref ValueReader reader, ParameterDescriptor descriptor)
    {
        if (state.bwei.cpcg < jyz.ValueStarted)
        {
            if (!descriptor.IsVariable())
            {
                if (!reader.amzl(state.bwei.cpcl + 1))
                {
                    return false;
                }

                state.bwei.cpdc();
                return true;
            }

            if (!DictionaryHelper.dlua(ref reader, descriptor.GetDescriptor().bxtd()))
            {
                return false;
            }

            state.bwei.cpcg = jyz.ValueStarted;
        }

        if (!ReadValue(ref state, ref reader, descriptor))
        {
            return false;
        }

        state.bwei.cpdc();
        return true;
    }
    /// <summary>
    /// Same staged pattern for plain members. A member not answering dlrs is finished as soon as
    /// amzl succeeds. Otherwise ShouldSkipNull must pass, and the value is then read and stored in
    /// the converters buffer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool TryReadMemberValue(ref WriterState state, ref ValueReader reader, MemberWriter member)
    {
        if (state.bwei.cpcg < jyz.ValueStarted)
        {
            if (!member.dlrs())
            {
                if (!reader.amzl(state.bwei.cpcl + 1))
                {
                    return false;
                }

                state.bwei.cpdd();
                return true;
            }

            if (!ShouldSkipNull(ref state, ref reader, member))
            {
                return false;
            }

            state.bwei.cpcg = jyz.ValueStarted;
        }

        RenderState2 renderState;
        hjx<MemberWriter, object, string>[] grown;
        int slot;
        hjx<MemberWriter, object, string>[] previous;
        object value;
        // cpch holds the useAlternate result saved by TryBindMember, and it chooses between the
        // two member read methods.
        if (state.bwei.cpch)
        {
            if (!member.dlql(ref state, ref reader, out value))
            {
                return false;
            }
        }
        else if (!member.ctjz(ref state, ref reader, out value))
        {
            return false;
        }

        // Same grow-by-doubling scheme as the handlers buffer in ReadObject. Each entry keeps the
        // member, its read value and cpcj.
        renderState = state.bwei.cpcw;
        if (renderState.converters == null)
        {
            renderState.converters = ArrayBufferFactory<hjx<MemberWriter, object, string>>.GetInstance()
                .Rent(System.Math.Max(1, state.bwei.cpcn.fkpp.GetLength()));
        }
        else if (renderState.index == renderState.converters.Length)
        {
            grown = ArrayBufferFactory<hjx<MemberWriter, object, string>>.GetInstance().Rent(renderState.converters.Length * 2);
            renderState.converters.CopyTo(grown, 0);
            previous = renderState.converters;
            renderState.converters = grown;
            ArrayBufferFactory<hjx<MemberWriter, object, string>>.GetInstance().Return(previous, true);
        }

        hjx<MemberWriter, object, string>[] values = renderState.converters;
        RenderState2 target = renderState;
        slot = target.index;
        target.index = slot + 1;
        values[slot] = new hjx<MemberWriter, object, string>(member, value, state.bwei.cpcj);
        state.bwei.cpdd();
        return true;
    }
    /// <summary>
    /// Before per-object state is reset and the subclass hook runs, the factory's elai count is
    /// checked against the length of fkpo. A mismatch is passed to ErrorReporter3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void BeginObject(ref WriterState state, SerializationContext context)
    {
        DelegateFactories factories = state.bwei.cpcn;
        factories.elbm();
        if (factories.elai() != factories.fkpo.GetLength())
        {
            ErrorReporter3.epiz(aaky());
        }

        state.bwei.cpdb(factories);
        state.bwei.cpcf = null;
        OnBeginObject(ref state, context);
    }
    /// <summary>
    /// Resolves the name to a MemberWriter and stores it in state. It returns true when the member
    /// carries a descriptor, after saving that descriptor and its optional range. Otherwise it
    /// saves useAlternate in cpch and returns false, so false still means a member was bound.
    /// </summary>
    protected static bool TryBindMember(ReadOnlyBuffer<byte> name, ref WriterState state, SerializationContext context,
        out MemberWriter member, [ParameterOptions(true)] out ParameterDescriptor descriptor)
    {
        bool useAlternate;
        member = ByteChecker.bsje(null, name, ref state, context, out useAlternate, false);
        state.bwei.cpdb(member);
        descriptor = member.fkjd;
        if (descriptor != null)
        {
            state.bwei.cpcf = null;
            state.bwei.cpcw.options = descriptor;
            state.bwei.cpcx = descriptor.GetOptionalRange();
            return true;
        }

        state.bwei.cpch = useAlternate;
        return false;
    }

    protected abstract void OnBeginObject(ref WriterState state, SerializationContext context);
    protected abstract bool ReadValue(ref WriterState state, ref ValueReader reader, ParameterDescriptor descriptor);
    protected abstract object CreateObject(ref llu source);
}

internal static class ReportWriter
{
    /// <summary>
    /// Shape and GroupShape share one element name. OleObjectFrame uses a different name when the
    /// export mode is Strict. Any other cell state throws ArgumentException.
    /// </summary>
    internal static void WriteReport(ChildSink sink, AttributeWriter2 writer)
    {
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        CellState2 state = sink.agyi();
        string elementName;
        switch (state)
        {
            case CellState2.Shape:
            case CellState2.GroupShape:
                elementName = StringTable.cgza(1247024265);
                break;
            case CellState2.Picture:
                elementName = StringTable.cgza(1247250067);
                break;
            case CellState2.OleObjectFrame:
                elementName = isStrict ? StringTable.cgza(1247594313) : StringTable.cgza(1247034567);
                break;
            default:
                throw new ArgumentException(StringTable.cgza(1247587537));
        }

        // The sink is cast directly, so a sink that does not implement IDocumentStyles throws
        // InvalidCastException here.
        WriteReport(elementName, (IDocumentStyles) sink, writer);
    }
    internal static void WriteReport(string name, IDocumentStyles styles, AttributeWriter2 writer)
    {
        WriteReport(name, styles, writer, false);
    }
    /// <summary>
    /// A null styles value writes nothing. Otherwise it opens an element whose name is built from
    /// name, writes one attribute from Font, and writes each style part in call order, so
    /// reordering these calls changes the output. The element is closed with the same name. flag
    /// reaches only the WriteNode call.
    /// </summary>
    internal static void WriteReport(string name, IDocumentStyles styles, AttributeWriter2 writer, bool flag)
    {
        if (styles == null)
        {
            return;
        }

        ElementWriter4 elementWriter = writer.GetSettings();
        string elementName = string.Format(StringTable.cgza(1247585236), name);
        elementWriter.brdo(elementName);
        elementWriter.eycp(StringTable.cgza(1247600292), DrawingEnumConverter.FormatShapeFormat(styles.Font()));
        ShapeXmlWriter.WriteShape(styles.agne(), writer);
        DocumentXmlWriter.WriteDocument(styles.Paragraph(), writer);
        DocumentXmlWriter2.WriteNode(((IStyleSource) styles).Style(), writer, false, flag);
        AttributeWriter.axko(StringTable.cgza(1247594184), ((IStyleSource) styles).Theme(), writer);
        ReportWriter5.WriteElement(styles.Table(), writer, false);
        ChartFormatWriter.WriteSeriesGroup(styles.List(), writer, false);
        ChartFormatWriter.WriteChartGroup(styles.Section(), writer, false);
        DrawingWriter.WriteItems(styles.Custom(), writer);
        elementWriter.brdp(elementName);
    }
}

internal sealed class LineStyleReader : TokenReader3
{
    /// <summary>
    /// Fills the alias table with nine pairs. Dictionary.Add throws on a repeated key, so a
    /// duplicate here would make type initialization fail.
    /// </summary>
    static LineStyleReader()
    {
        lineStyleAliases = new Dictionary<string, string>();
        lineStyleAliases.Add(StringTable.cgza(1247379765), StringTable.cgza(1247379747));
        lineStyleAliases.Add(StringTable.cgza(1247379698), StringTable.cgza(1247379689));
        lineStyleAliases.Add(StringTable.cgza(1247739443), StringTable.cgza(1247379637));
        lineStyleAliases.Add(StringTable.cgza(1247135412), StringTable.cgza(1247379589));
        lineStyleAliases.Add(StringTable.cgza(1247022073), StringTable.cgza(1247379522));
        lineStyleAliases.Add(StringTable.cgza(1247250097), StringTable.cgza(1247379471));
        lineStyleAliases.Add(StringTable.cgza(1247024185), StringTable.cgza(1246923703));
        lineStyleAliases.Add(StringTable.cgza(1247024129), StringTable.cgza(1246923731));
        lineStyleAliases.Add(StringTable.cgza(1247381448), StringTable.cgza(1246923649));
    }

    internal LineStyleReader(Stream stream)
        : base(stream)
    {
    }

    internal LineStyleReader(Stream stream, ZenbeMex.IWarningCallback warningCallback, ZenbeMex.WarningSource warningSource)
        : base(stream, warningCallback, warningSource)
    {
    }

    /// <summary>
    /// The token from aavm is handed to LineStyleParser for conversion.
    /// </summary>
    protected override ZenbeMex.LineStyle ReadLineStyle()
    {
        return LineStyleParser.dufw(aavm());
    }


    private static readonly Dictionary<string, string> lineStyleAliases;
}

/// <summary>
/// One instance writes one TIFF image. Save records the settings and writes the first page,
/// AppendFrame adds pages with the same settings, and Finish flushes the multi-frame file.
/// </summary>
internal sealed class TiffSaver : IDisposable
{
    public TiffSaver()
    {
    }

    /// <summary>
    /// Fields are set to null after disposal, so calling Dispose again does nothing.
    /// </summary>
    public void Dispose()
    {
        if (ownsImage && image != null)
        {
            image.Dispose();
            image = null;
        }
        if (encoderParameters != null)
        {
            encoderParameters.Dispose();
            encoderParameters = null;
        }
    }
    public void Save(Stream stream, lq compressionKind, ggr binarization, byte threshold, PixelFormat format, Bitmap2 page, bool multiFrame)
    {
        Bitmap source = page.efjh();
        // These fields must be set before PrepareBitmap, which reads compression, binarization,
        // threshold and pixel format from them rather than from parameters.
        compression = compressionKind;
        binarizationMethod = binarization;
        thresholdValue = threshold;
        pixelFormat = format;
        image = PrepareBitmap(source);
        // Set before saving, so Dispose releases a bitmap that PrepareBitmap created even when the
        // save throws. When PrepareBitmap returned the page's own bitmap, that one is left to the
        // page.
        ownsImage = !ReferenceEquals(image, source);
        ImageCodecInfo codec = lww.crup(ImageFormat.Tiff);
        // The parameters are kept in a field because AppendFrame and Finish overwrite Param[0].
        // That entry is the SaveFlag only when Save ran with multiFrame true.
        encoderParameters = CreateEncoderParameters(compressionKind, multiFrame);
        image.Save(stream, codec, encoderParameters);
    }

    public void AppendFrame(Bitmap2 page)
    {
        Bitmap source = page.efjh();
        Bitmap frame = PrepareBitmap(source);
        // The new parameter reuses the existing entry's Encoder with a new value, and the old
        // parameter is disposed once it has been replaced.
        EncoderParameter previous = encoderParameters.Param[0];
        encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, (long) EncoderValue.FrameDimensionPage);
        previous.Dispose();
        image.SaveAdd(frame, encoderParameters);
        // Only a bitmap that PrepareBitmap created is disposed. The page's own bitmap stays with
        // the page.
        if (!ReferenceEquals(frame, source))
        {
            frame.Dispose();
        }
    }

    public void Finish()
    {
        EncoderParameter previous = encoderParameters.Param[0];
        // The Flush value ends the multi-frame sequence started by Save, so this call comes after
        // the last AppendFrame.
        encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, (long) EncoderValue.Flush);
        previous.Dispose();
        image.SaveAdd(encoderParameters);
    }
    /// <summary>
    /// For uncompressed, RLE and LZW, the bitmap is converted only when the target format is 1bpp
    /// indexed. CCITT G3 and G4 always go through binarization. Any other kind returns the input
    /// unchanged.
    /// </summary>
    private Bitmap PrepareBitmap(Bitmap bitmap)
    {
        switch (compression)
        {
            case lq.Uncompressed:
            case lq.Rle:
            case lq.Lzw:
                if (pixelFormat == PixelFormat.Format1bppIndexed)
                {
                    bitmap = new xow().fboz(bitmap);
                }

                break;

            case lq.G3:
            case lq.G4:
                bitmap = Binarize(bitmap, binarizationMethod, thresholdValue);
                break;
        }

        return bitmap;
    }

    private static Bitmap Binarize(Bitmap bitmap, ggr method, byte threshold)
    {
        switch (method)
        {
            case ggr.HalfTone:
                // Before Vista, a non-1bpp bitmap is converted here. On Vista or later it goes to
                // the encoder unchanged.
                if (!PlatformHelper.IsWindowsVistaOrLater() && bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                {
                    bitmap = new xow().fboz(bitmap);
                }

                break;

            case ggr.ErrorDiffusion:
                bitmap = ApplyErrorDiffusion(bitmap, threshold);
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247143539));
        }

        return bitmap;
    }

    /// <summary>
    /// The steps run in order: normalise to an RGB format, convert to grayscale, then configure the
    /// table with the threshold before applying it to the bitmap.
    /// </summary>
    private static Bitmap ApplyErrorDiffusion(Bitmap bitmap, byte threshold)
    {
        bitmap = EnsureRgbFormat(bitmap);
        bitmap = GrayscaleFilter.CreateGrayscale().Convert(bitmap);
        FixedIntTable table = new FixedIntTable();
        table.dfbj(threshold);
        bitmap = table.dfbj(bitmap);
        return bitmap;
    }

    private static Bitmap EnsureRgbFormat(Bitmap bitmap)
    {
        // These three formats are returned as they are. Any other format is redrawn onto a new
        // 32bpp ARGB bitmap.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || bitmap.PixelFormat == PixelFormat.Format32bppArgb ||
            bitmap.PixelFormat == PixelFormat.Format32bppRgb)
        {
            return bitmap;
        }

        Bitmap converted = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
        // Copying the source resolution lets DrawImageUnscaled map pixel for pixel. With a
        // different DPI the drawn image would be resized.
        converted.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
        using (Graphics graphics = ImageResizer.CreateGraphics(converted))
        {
            graphics.DrawImageUnscaled(bitmap, 0, 0);
        }

        return converted;
    }

    private static EncoderParameters CreateEncoderParameters(lq compressionKind, bool multiFrame)
    {
        // The compression parameter is built first because both branches use it.
        EncoderParameter compressionParameter = new EncoderParameter(Encoder.Compression, (int) GetCompressionValue(compressionKind));
        if (multiFrame)
        {
            // The SaveFlag goes at index 0 because AppendFrame and Finish always replace Param[0].
            EncoderParameters parameters = new EncoderParameters(2);
            parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.MultiFrame);
            parameters.Param[1] = compressionParameter;
            return parameters;
        }

        // The parameterless EncoderParameters constructor creates one slot, which holds only the
        // compression parameter.
        EncoderParameters singleParameters = new EncoderParameters();
        singleParameters.Param[0] = compressionParameter;
        return singleParameters;
    }

    /// <summary>
    /// Maps the compression kind to its GDI+ encoder value, for example lq.G4 to CompressionCCITT4.
    /// An unknown kind throws ArgumentOutOfRangeException.
    /// </summary>
    private static EncoderValue GetCompressionValue(lq compressionKind)
    {
        switch (compressionKind)
        {
            case lq.Uncompressed:
                return EncoderValue.CompressionNone;
            case lq.Rle:
                return EncoderValue.CompressionRle;
            case lq.Lzw:
                return EncoderValue.CompressionLZW;
            case lq.G3:
                return EncoderValue.CompressionCCITT3;
            case lq.G4:
                return EncoderValue.CompressionCCITT4;
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247143528));
        }
    }

    /// <summary>
    /// Settings captured by Save. AppendFrame prepares each later page with these same values.
    /// </summary>
    private lq compression;
    private ggr binarizationMethod;
    private byte thresholdValue;
    private PixelFormat pixelFormat;
    private Image image;
    private EncoderParameters encoderParameters;
    private bool ownsImage;
}
