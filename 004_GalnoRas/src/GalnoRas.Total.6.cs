/*
 * Gathers independent conversion, editing and format helpers that share no state with one another.
 * A TIFF-to-HTML converter renders one chosen frame as a PNG data URI inside a minimal page, and a
 * PDF page deleter loads, trims and re-saves a document. A metadata store reads and writes an XMP
 * packet kept as a named script-data record. A factory builds load and image save options per
 * format and throws for formats it does not handle. Smaller types cover permission bit masks, a
 * big-endian record header with a word-sum checksum, a single-entry bzip2 container, a two-field
 * ASN.1 pair and a string comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

#pragma warning disable
internal sealed class TiffPageHtmlConverter : ConversionJob
{
    private const string HtmlImageBodyTemplate = "<div><img alt='' src='data:image/{0};base64,{1}'/></div>";
    /// <summary>
    /// Pairs every type loadable by the image, EPS, HEIC and ICO loaders with both Htm and Html, so
    /// each of those inputs can be saved as either HTML extension.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = PairFileTypes(Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(ImageConverter4.CanLoad, EpsLoader.CanLoad), HeicLoadHandler.CanLoad), IcoFileLoader.CanLoad), new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.WebFileType.Htm, GalnoRas.Conversion.FileTypes.WebFileType.Html });
    /// <summary>
    /// Page-by-page output works only for TIFF input, where each page is one frame of the
    /// multi-frame image. pageNumber is 1-based: page 1 reads Frames[0], page 3 reads Frames[2].
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // Any other document type is rejected before the image casts below, which assume a TIFF
        // frame source.
        if (!(object.Equals(document.FileType(), GalnoRas.Conversion.FileTypes.ImageFileType.Tiff)))
        {
            throw new System.NotSupportedException("Saving by page is only supported when converting multi page Tiff");
        }

        // The document must be an ImageFrameSource whose image is a TiffImage, or these casts
        // throw InvalidCastException.
        WriteHtml(ToHtmlImage(((SelneNo.FileFormats.Tiff.TiffImage)((ImageFrameSource)document).GetImage()).Frames[pageNumber - 1]), output);
    }

    private static void WriteHtml(string body, Stream output)
    {
        // Wraps the body fragment in a complete page with a UTF-8 charset declaration, so a reader
        // decodes the bytes written below correctly.
        string html = string.Format("<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>{0}</body>", body);
        // Encoding.UTF8.GetBytes emits no byte-order mark, so the output starts directly with the
        // doctype.
        byte[] bytes = Encoding.UTF8.GetBytes(html);
        output.Write(bytes, 0, bytes.Length);
    }

    private static string ToHtmlImage(SelneNo.FileFormats.Tiff.TiffFrame frame)
    {
        string result = default(string);
        using (Stream stream = new MemoryStream())
        {
            // Re-encodes the frame as 32-bit PNG with an alpha channel, whatever the TIFF's own
            // colour layout is, so transparency carries into the browser.
            frame.Save(stream, new SelneNo.ImageOptions.PngOptions()
            {
                ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
            });
            // The whole PNG is embedded inline as base64, so the HTML needs no companion image
            // file; the text grows by about a third over the PNG size.
            string image = string.Format("<div><img alt='' src='data:image/png;base64,{0}'/></div>", System.Convert.ToBase64String(StreamExtensions.ToByteArray(stream)));
            result = image;
        }

        return result;
    }
}

internal sealed class PdfPageDeleter : PageEditorBase, FormatHandler
{
    /// <summary>
    /// Opens the source with the payload and name from the merge input, deletes the pages listed by
    /// its shard ids and saves the result as a new stream.
    /// </summary>
    public Stream RemoveWorksheets(Stream source, MergeInput input)
    {
        PdfLoadOptions2 options = new PdfLoadOptions2(input.GetPayload(), input.GetName());
        using (PdfLoader2 loader = new PdfLoader2(source, options, true))
        {
            // The ids are handed to Delete as one array, so every listed page is removed in a
            // single call rather than one at a time.
            loader.resource.Pages.Delete(input.GetShardIds().ToArray());
            DraneZo.Document document = loader.resource;
            PageEditorBase.PrepareForSave(document);
            // C# evaluates this return value before the using block disposes the loader, so
            // SaveDocument must finish writing while the loaded document is still alive.
            return PageEditorBase.SaveDocument(loader.resource, input.GetPayload());
        }
    }
}

/// <summary>
/// Holds the start and end nodes of a range, plus a position offset, for one export pass.
/// </summary>
internal sealed class ExportState
{
    internal TreeNode3 startNode;
    internal TreeNode3 endNode;
    /// <summary>
    /// Starts at the origin, so an export that never sets an offset applies no shift.
    /// </summary>
    internal LongPoint offset = new LongPoint(0L, 0L);
}

internal sealed partial class PermissionFlags
{
    /// <summary>
    /// Bit set of permissions. Merge, Intersect and Differs treat it as a mask rather than as a
    /// number.
    /// </summary>
    private int value;
    internal PermissionFlags(int value)
    {
        this.value = value;
    }

    /// <summary>
    /// The value counted as full permission. IsFull compares against it exactly.
    /// </summary>
    internal static readonly PermissionFlags Full = new PermissionFlags(33023);
    /// <summary>
    /// Adds the other set's bits with OR. Existing bits are never cleared.
    /// </summary>
    internal void Merge(PermissionFlags other)
    {
        value |= other.ToMask().ToInt32();
    }

    internal bool IsFull()
    {
        // Exact equality: a value holding every Full bit plus any extra bit is not reported as
        // full.
        return value == Full.value;
    }

    /// <summary>
    /// Returns a new set with only the bits present in both. Neither operand is changed.
    /// </summary>
    internal PermissionFlags Intersect(PermissionFlags other)
    {
        PermissionFlags result = new PermissionFlags();
        // Starts from a parameterless instance and merges the AND of the two masks into it.
        result.Merge(new PermissionFlags(value & other.ToMask().ToInt32()));
        return result;
    }

    /// <summary>
    /// True when the other set has at least one bit that this set lacks. Bits that only this set
    /// holds do not count.
    /// </summary>
    internal bool Differs(PermissionFlags other)
    {
        // OR then XOR leaves just the other's extra bits. For value 0101 and other 0011, the OR is
        // 0111 and the XOR is 0010, which is non-zero, so true. For other 0001 the XOR is 0000, so
        // false.
        return !(((value | other.ToMask().ToInt32()) ^ value) == 0);
    }

    public PermissionMask ToMask()
    {
        return new PermissionMask(value);
    }
}

/// <summary>
/// Keeps the XMP packet as a script-data item. Reading recognises the item while records are
/// parsed, and writing replaces any earlier packet with a newly encoded one.
/// </summary>
internal sealed class XmpPacketStore : TextEncodingBase, IXmpHolder
{
    public bool HasXmpPacket()
    {
        // Counts any TextChange item with non-empty text, as collected by GetXmpChanges.
        return GetXmpChanges().Count > 0;
    }

    public GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper XmpPacket()
    {
        System.Collections.Generic.List<TextChange> changes = GetXmpChanges();
        if (changes.Count > 0)
        {
            // When several such items exist, only the first one found is parsed.
            XmpPacketLoader loader = new XmpPacketLoader(changes[0].GetText());
            return loader.GetPacketWrapper();
        }

        return null;
    }

    /// <summary>
    /// Writes a replacement packet. Existing XMP items are removed first, so the store never holds
    /// two.
    /// </summary>
    public void SetXmpPacket(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper packet)
    {
        // Called for its side effect of removing every current XMP item. Its return value is
        // ignored.
        IsXmpDirty();
        byte[] bytes = TextEncoding.GetBytes(packet.GetXmpRepresentation());
        // The capacity is only an initial size; the stream grows past it for the header fields.
        using (MemoryStream stream = new MemoryStream(bytes.Length))
        {
            stream.WriteByte(2);
            WriteName(stream, "onXMPData");
            stream.WriteByte(8);
            GetConverter().WriteInt32(stream, 1);
            WriteName(stream, "liveXML");
            // Lengths that do not fit in a 16-bit unsigned field take the other marker and a
            // 32-bit length. A 70,000-byte packet goes this way, while a 65,535-byte one still
            // uses the 16-bit form.
            if (bytes.Length > 65535)
            {
                stream.WriteByte(12);
                GetConverter().WriteInt32(stream, bytes.Length);
            }
            else
            {
                stream.WriteByte(2);
                GetConverter().WriteUInt16(stream, (ushort)bytes.Length);
            }

            GetConverter().WriteBytes(stream, bytes);
            // The layout written here follows the order that ReadItem reads: marker, name, marker,
            // count 1, name, marker, length, data.
            AppendScriptData(stream.ToArray());
        }
    }

    /// <summary>
    /// Removes every current XMP item, walking backwards so that removals do not shift the indexes
    /// still to visit. Always returns true.
    /// </summary>
    public bool IsXmpDirty()
    {
        System.Collections.Generic.List<TextChange> changes = GetXmpChanges();
        for (int i = changes.Count - 1; i >= 0; i--)
        {
            RemoveItem(changes[i]);
        }

        return true;
    }

    /// <summary>
    /// Recognises an XMP record only when the script name, the array marker, a count of 1 and the
    /// key all match. Any mismatch, or empty text, falls back to the base reader.
    /// </summary>
    protected override RecordHeader5 ReadItem(ChangeSource source, long position, int headerSize, int dataSize)
    {
        // Short-circuit order matters: each read only runs when the one before it matched, so the
        // stream advances only as far as the first mismatch.
        if (ReadDataType() != ScriptDataType.String || ReadString() != "onXMPData" || ReadDataType() != ScriptDataType.EcmaArray)
        {
            return base.ReadItem(source, position, headerSize, dataSize);
        }

        // Expects exactly one array entry, keyed "liveXML"; the count of 1 written by SetXmpPacket
        // satisfies this.
        if (GetConverter().ReadUInt32(ActiveStream(), 4) == 1 && ReadString() == "liveXML")
        {
            string text = null;
            var type = ReadDataType();
            if (type == ScriptDataType.String)
            {
                text = ReadString();
            }
            else if (type == ScriptDataType.LongString)
            {
                text = ReadLongString();
            }

            // A string-typed value that is missing or empty is not kept as an XMP item.
            if (!string.IsNullOrEmpty(text))
            {
                return new TextChange(text, ChangeSource.Xmp, position, headerSize, dataSize);
            }
        }

        return base.ReadItem(source, position, headerSize, dataSize);
    }

    /// <summary>
    /// Filters the parsed items down to TextChange entries with non-empty text, in the order
    /// GetItems yields them.
    /// </summary>
    private System.Collections.Generic.List<TextChange> GetXmpChanges()
    {
        TextChange change = default(TextChange);
        System.Collections.Generic.List<TextChange> changes = new System.Collections.Generic.List<TextChange>();
        foreach (RecordHeader5 item in GetItems())
        {
            // Items of any other record type become null here and are skipped.
            TextChange candidate = item as TextChange;
            change = candidate;
            if (change == null)
            {
                continue;
            }

            if (!string.IsNullOrEmpty(change.GetText()))
            {
                changes.Add(change);
            }
        }

        return changes;
    }

    /// <summary>
    /// Writes a 16-bit length before the text. The length counts characters, so it equals the byte
    /// count only when the converter writes one byte per character.
    /// </summary>
    private void WriteName(Stream stream, string name)
    {
        GetConverter().WriteUInt16(stream, (ushort)name.Length);
        GetConverter().WriteString(stream, name);
    }
}

/// <summary>
/// Mutable holder for a status event handler, a text writer and an encoding. Every field stays null
/// until its setter is called.
/// </summary>
internal sealed class TextOutputSettings
{
    private System.EventHandler<ChangeFactory> statusHandler;
    private System.IO.TextWriter writer;
    private System.Text.Encoding encoding;
    internal System.EventHandler<ChangeFactory> GetStatusHandler()
    {
        return statusHandler;
    }

    internal void SetStatusHandler(System.EventHandler<ChangeFactory> handler)
    {
        statusHandler = handler;
    }

    public System.IO.TextWriter GetWriter()
    {
        return writer;
    }

    public void SetWriter(System.IO.TextWriter value)
    {
        writer = value;
    }

    public System.Text.Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(System.Text.Encoding value)
    {
        encoding = value;
    }
}

/// <summary>
/// Loader that advertises no file types and wraps whatever it is given in a stream content handler.
/// </summary>
internal sealed class BinaryFileLoader : LoaderBase
{
    /// <summary>
    /// Empty, so this loader contributes nothing to CanLoad unions such as the one used for
    /// TIFF-to-HTML saving.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanLoad = new GalnoRas.Conversion.FileTypes.FileType[0];
    /// <summary>
    /// The document reads the loader's content as a stream; no format-specific parsing happens
    /// here.
    /// </summary>
    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        return new StreamContentHandler(loader);
    }

    public static BinaryFileLoader Create()
    {
        return new BinaryFileLoader();
    }
}

internal static class LoadOptionsFactory
{
    /// <summary>
    /// Maps the format to a presentation load format. A password is applied only when it is
    /// non-empty.
    /// </summary>
    public static Aspose.Slides.LoadOptions CreateSlidesLoadOptions(DocumentFormat format, string password)
    {
        Aspose.Slides.LoadOptions options = new Aspose.Slides.LoadOptions(FormatMapper.ToSlidesLoadFormat(format));
        // Null and empty passwords both leave the library's default password unset.
        if (!string.IsNullOrEmpty(password))
        {
            options.Password = password;
        }

        return options;
    }

    public static Aspose.Cells.LoadOptions CreateCellsLoadOptions(DocumentFormat format, string password)
    {
        Aspose.Cells.LoadOptions options = new Aspose.Cells.LoadOptions(FormatMapper.ToCellsLoadFormat(format));
        if (!string.IsNullOrEmpty(password))
        {
            options.Password = password;
        }

        return options;
    }

    public static ZenbeMex.Loading.LoadOptions CreateWordsLoadOptions(DocumentFormat format, string password)
    {
        return CreateWordsLoadOptions(FormatMapper.ToWordsLoadFormat(format), password);
    }

    /// <summary>
    /// Returns options for PDF-family formats. The password is not used for any of them.
    /// </summary>
    public static DraneZo.LoadOptions CreatePdfLoadOptions(DocumentFormat format, string password)
    {
        switch (format)
        {
            // Callers receive null for plain PDF, not an options object.
            case DocumentFormat.Pdf:
                return null;
            case DocumentFormat.Xps:
                return new DraneZo.XpsLoadOptions();
            case DocumentFormat.Epub:
                return new DraneZo.EpubLoadOptions();
            case DocumentFormat.Ps:
                return new DraneZo.PsLoadOptions();
            case DocumentFormat.Tex:
                return new DraneZo.LatexLoadOptions();
        }

        // Formats outside the cases above cannot be loaded through DraneZo.
        throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Can't get LoadOption for '{0}' format", format));
    }

    /// <summary>
    /// The result carries only the mapped diagram format; the password is not used.
    /// </summary>
    public static Aspose.Diagram.LoadOptions CreateDiagramLoadOptions(DocumentFormat format, string password)
    {
        return new Aspose.Diagram.LoadOptions(FormatMapper.ToDiagramLoadFormat(format));
    }

    /// <summary>
    /// Unlike the other factories, the password is assigned even when it is null or empty.
    /// </summary>
    public static Aspose.Note.LoadOptions CreateNoteLoadOptions(DocumentFormat format, string password)
    {
        Aspose.Note.LoadOptions options = new Aspose.Note.LoadOptions();
        options.DocumentPassword = password;
        return options;
    }

    public static IPayloadItem CreateArchiveLoadOptions(DocumentFormat format)
    {
        return CreateArchiveWithPassword(format, string.Empty);
    }

    /// <summary>
    /// Chooses archive load options by format and bundles them with the format and the password in
    /// a payload entry.
    /// </summary>
    public static IPayloadItem CreateArchiveWithPassword(DocumentFormat format, string password)
    {
        object options;
        switch (format)
        {
            // These formats get no options object, so any password affects only the bundled entry.
            case DocumentFormat.Tar:
            case DocumentFormat.Gzip:
            case DocumentFormat.Bzip2:
                options = null;
                break;
            // RAR uses its own options type. A decryption password is set only when one is given.
            case DocumentFormat.Rar:
                Aspose.Zip.Rar.RarArchiveLoadOptions rarOptions = new Aspose.Zip.Rar.RarArchiveLoadOptions();
                if (!string.IsNullOrEmpty(password))
                {
                    rarOptions.DecryptionPassword = password;
                }

                options = rarOptions;
                break;
            // Every other format, including ones that are not archives, gets the generic archive
            // options.
            default:
                Aspose.Zip.ArchiveLoadOptions archiveOptions = new Aspose.Zip.ArchiveLoadOptions();
                if (!string.IsNullOrEmpty(password))
                {
                    archiveOptions.DecryptionPassword = password;
                }

                // A null entry-name encoding is replaced with the platform default encoding, so
                // names in the archive still decode.
                if (archiveOptions.Encoding == null)
                {
                    archiveOptions.Encoding = System.Text.Encoding.Default;
                }

                options = archiveOptions;
                break;
        }

        // The password is stored in the entry even when no options object was built.
        return new ResourceEntry2(options, format, password);
    }

    /// <summary>
    /// Accepts only the twelve word-processing formats listed below; any other mapped format throws
    /// NotSupportedException.
    /// </summary>
    private static ZenbeMex.Loading.LoadOptions CreateWordsLoadOptions(ZenbeMex.LoadFormat format, string password)
    {
        switch (format)
        {
            case ZenbeMex.LoadFormat.Doc:
            case ZenbeMex.LoadFormat.Dot:
            case ZenbeMex.LoadFormat.Docx:
            case ZenbeMex.LoadFormat.Docm:
            case ZenbeMex.LoadFormat.Dotx:
            case ZenbeMex.LoadFormat.Dotm:
            case ZenbeMex.LoadFormat.Rtf:
            case ZenbeMex.LoadFormat.Html:
            case ZenbeMex.LoadFormat.Mhtml:
            case ZenbeMex.LoadFormat.Odt:
            case ZenbeMex.LoadFormat.Ott:
            case ZenbeMex.LoadFormat.Text:
                // The third argument is passed as null.
                return new ZenbeMex.Loading.LoadOptions(format, password, null);
        }

        throw new System.NotSupportedException(string.Format("Load format is not supported {0}", format));
    }

    /// <summary>
    /// Builds save options for the raster or vector format and binds them to the target stream
    /// through a stream source. Unlisted formats throw ArgumentException.
    /// </summary>
    internal static SelneNo.ImageOptionsBase CreateImageSaveOptions(DocumentFormat format, System.IO.Stream stream)
    {
        switch (format)
        {
            case DocumentFormat.Bmp:
                SelneNo.ImageOptions.BmpOptions bmpOptions = new SelneNo.ImageOptions.BmpOptions();
                bmpOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return bmpOptions;
            case DocumentFormat.Png:
                SelneNo.ImageOptions.PngOptions pngOptions = new SelneNo.ImageOptions.PngOptions();
                pngOptions.Source = new SelneNo.Sources.StreamSource(stream);
                // PNG output keeps an alpha channel, matching the PNG encoding used in
                // ToHtmlImage.
                pngOptions.ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha;
                return pngOptions;
            case DocumentFormat.Gif:
                SelneNo.ImageOptions.GifOptions gifOptions = new SelneNo.ImageOptions.GifOptions();
                gifOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return gifOptions;
            case DocumentFormat.Tiff:
            case DocumentFormat.Tif:
                SelneNo.ImageOptions.TiffOptions tiffOptions = new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.Default);
                tiffOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return tiffOptions;
            case DocumentFormat.Jpeg:
            case DocumentFormat.Jpg:
                SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();
                jpegOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return jpegOptions;
            case DocumentFormat.Svg:
                SelneNo.ImageOptions.SvgOptions svgOptions = new SelneNo.ImageOptions.SvgOptions();
                svgOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return svgOptions;
            // SVGZ is SVG with compression turned on; EMZ below is the compressed form of EMF in
            // the same way.
            case DocumentFormat.Svgz:
                SelneNo.ImageOptions.SvgOptions svgzOptions = new SelneNo.ImageOptions.SvgOptions() { Compress = true };
                svgzOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return svgzOptions;
            case DocumentFormat.Emf:
                SelneNo.ImageOptions.EmfOptions emfOptions = new SelneNo.ImageOptions.EmfOptions();
                emfOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return emfOptions;
            case DocumentFormat.Emz:
                SelneNo.ImageOptions.EmfOptions emzOptions = new SelneNo.ImageOptions.EmfOptions();
                emzOptions.Compress = true;
                emzOptions.Source = new SelneNo.Sources.StreamSource(stream);
                return emzOptions;
        }

        throw new System.ArgumentException(string.Format("Saving with {0} isn't supported.", format));
    }

    /// <summary>
    /// Only SVG and EMF families get rasterization options, with compressed variants treated like
    /// their plain forms. Other formats throw.
    /// </summary>
    internal static SelneNo.ImageOptions.VectorRasterizationOptions CreateVectorRasterizationOptions(DocumentFormat format)
    {
        if (format == DocumentFormat.Svg || format == DocumentFormat.Svgz)
        {
            return new SelneNo.ImageOptions.SvgRasterizationOptions();
        }

        if (format == DocumentFormat.Emf || format == DocumentFormat.Emz)
        {
            return new SelneNo.ImageOptions.EmfRasterizationOptions();
        }

        throw new System.ArgumentException(string.Format("Saving with {0} isn't supported.", format));
    }
}

/// <summary>
/// Record holding an encrypted flag and an entry name after its file header.
/// </summary>
internal sealed class ProtectedStreamEntry : ContentSerializer
{
    private bool encrypted;
    private string entryName;
    /// <summary>
    /// Builds the header from the given values with the Swap record kind, for entries created in
    /// code rather than read.
    /// </summary>
    public ProtectedStreamEntry(int id, int version, int flags, int length, bool isEncrypted, string name) : base(new FileHeader(id, version, flags, length, RecordKind2.Swap))
    {
        SetEncrypted(isEncrypted);
        SetEntryName(name);
    }

    /// <summary>
    /// The stream must already be positioned after the header. The flag and name are read in the
    /// same order that Write emits them.
    /// </summary>
    public ProtectedStreamEntry(FileHeader header, System.IO.Stream stream) : base(header)
    {
        SetEncrypted(BinarySerializer.ReadBool(stream));
        SetEntryName(BinarySerializer.ReadString(stream));
    }

    public bool IsEncrypted()
    {
        return encrypted;
    }

    private void SetEncrypted(bool value)
    {
        encrypted = value;
    }

    public string EntryName()
    {
        return entryName;
    }

    private void SetEntryName(string value)
    {
        entryName = value;
    }

    /// <summary>
    /// The order header, flag, name must stay in step with the stream constructor, or read-back
    /// misassigns fields.
    /// </summary>
    public override void Write(System.IO.Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(IsEncrypted(), stream);
        BinarySerializer.Write(EntryName(), stream);
    }
}

/// <summary>
/// Four-character tag, version, length and checksum of a record, read and written in big-endian
/// order.
/// </summary>
internal sealed class RecordHeader3
{
    public string Tag;
    public int Version;
    public uint Length;
    public uint Checksum;

    /// <summary>
    /// Reads the tag as 4 characters and then three reversed, that is big-endian, 32-bit fields.
    /// </summary>
    public static RecordHeader3 Read(BinaryStreamReader2 reader)
    {
        RecordHeader3 header = new RecordHeader3();
        header.Tag = new string(reader.ReadChars(4));
        header.Version = reader.ReadInt32Reversed();
        header.Length = reader.ReadUInt32Reversed();
        header.Checksum = reader.ReadUInt32Reversed();
        return header;
    }

    /// <summary>
    /// Writes one byte per tag character, then the three numeric fields through the big-endian
    /// writer.
    /// </summary>
    public void Write(BigEndianWriter writer)
    {
        for (int i = 0; i < this.Tag.Length; i++)
        {
            writer.Write((byte)this.Tag[i]);
        }

        writer.Write(Version);
        writer.Write(Length);
        writer.Write(Checksum);
    }

    /// <summary>
    /// Checksum over the whole array, computed by SumWords.
    /// </summary>
    public static int ComputeChecksum(byte[] data)
    {
        return SumWords(data, 0, data.Length);
    }

    /// <summary>
    /// Sums the range as big-endian 32-bit words. A trailing 1 to 3 bytes are zero-padded on the
    /// right into one last word. Overflow wraps, since the arithmetic is unchecked int.
    /// </summary>
    public static int SumWords(byte[] data, int offset, int count)
    {
        int index = offset;
        int end = offset + count;
        int sum = 0;
        for (int i = 0, words = count / 4; i < words; i++)
        {
            // The first byte is most significant: bytes 00 00 00 01 give 1, and 01 00 00 00 gives
            // 16,777,216.
            int b0 = data[index++], b1 = data[index++], b2 = data[index++], word = (data[index++] | b2 << 8 | b1 << 16 | b0 << 24);
            sum += word;
        }

        // Remaining bytes fill from the high end. For the bytes 00 00 00 01 02, the word is 1 and
        // the tail is 02 00 00 00, giving 33,554,432, so the sum is 33,554,433.
        int t0;
        if (index >= end)
        {
            t0 = 0;
        }
        else { t0 = data[index++]; }

        int t1;
        if (index >= end)
        {
            t1 = 0;
        }
        else { t1 = data[index++]; }

        int t2;
        if (index >= end)
        {
            t2 = 0;
        }
        else { t2 = data[index]; }

        // The low byte is always zero, because at most three bytes can remain after the full
        // words. With none left, the tail adds 0.
        int tail = (0 | t2 << 8 | t1 << 16 | t0 << 24);
        sum += tail;
        return sum;
    }
}

internal static partial class TableFormatCopier
{
    /// <summary>
    /// Copies formatting from the source table to the target as fifteen separate steps on a shared
    /// context, each passed to BoolArrays.RunSafely in fixed order.
    /// </summary>
    internal static void CopyTableFormat(Aspose.Slides.ITable source, Aspose.Slides.ITable target)
    {
        TableCopyContext context = new TableCopyContext();
        context.SourceTable = source;
        context.TargetTable = target;
        // Each step is handed over on its own, so the steps run in turn.
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep1));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep2));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep3));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep4));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep5));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep6));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep7));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep8));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep9));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep10));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep11));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep12));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep13));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep14));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(context.CopyFormatStep15));
    }

    private sealed partial class TableCopyContext
    {
        public Aspose.Slides.ITable SourceTable;
        public Aspose.Slides.ITable TargetTable;
    }
}

/// <summary>
/// Treats a bzip2 stream as a container with one entry, since bzip2 compresses a single stream.
/// </summary>
internal sealed class Bzip2Container : ArchiveReader
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Zip.Bzip2.Bzip2Archive archive;
    public Bzip2Container(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions, ContainerContext context) : base(context)
    {
        // Rewinds so that the archive reads from the start even if the caller had already read
        // from the stream.
        stream.Position = 0;
        archive = new Aspose.Zip.Bzip2.Bzip2Archive(PassThroughStreams.ReturnStream(stream), null);
        LazySingleton<SampleWriter>.GetInstance().ProcessString(archive, true, string.Empty);
    }

    /// <summary>
    /// The field is cleared after disposal, so a second call with disposing set does nothing.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        if (disposing && archive != null)
        {
            archive.Dispose();
            archive = null;
        }
    }

    /// <summary>
    /// Always reports one entry named "filename" with size 0, whatever the content holds.
    /// </summary>
    protected override System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadItems()
    {
        return new GalnoRas.Parser.Data.ContainerItem[] { new GalnoRas.Parser.Data.ContainerItem(this, "filename", 0, null) };
    }

    /// <summary>
    /// The name is ignored: every request opens the single decompressed stream.
    /// </summary>
    protected override System.IO.Stream OpenEntry(string name)
    {
        return archive.Open();
    }
}

/// <summary>
/// ASN.1 sequence of an octet payload followed by an integer parameter.
/// </summary>
internal sealed class PayloadPair : AsnEncodable
{
    private readonly OctetStringWrapper parameter;
    private readonly DerOctets2 payload;
    public PayloadPair(byte[] data, int value)
    {
        payload = new BinaryPartWriter(data);
        parameter = new OctetStringWrapper(value);
    }

    /// <summary>
    /// Rejects any sequence that does not have exactly two elements. Element 0 is the payload and
    /// element 1 the parameter.
    /// </summary>
    private PayloadPair(EncodableSequence seq)
    {
        if (seq.GetCount() != 2)
        {
            throw new System.ArgumentException("Wrong number of elements in sequence", "seq");
        }

        payload = DerOctets2.GetInstance(seq[0]);
        parameter = OctetStringWrapper.FromObject(seq[1]);
    }

    /// <summary>
    /// Returns an existing instance as is and parses a sequence into a new one. Any other object
    /// type throws ArgumentException.
    /// </summary>
    public static PayloadPair GetInstance(object obj)
    {
        if (obj is PayloadPair)
        {
            return (PayloadPair)obj;
        }

        if (obj is EncodableSequence)
        {
            return new PayloadPair((EncodableSequence)obj);
        }

        throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public BigNumber ToParameters()
    {
        return parameter.ToBigInteger();
    }

    public byte[] PayloadBytes()
    {
        return payload.GetEncoded();
    }

    /// <summary>
    /// Encodes payload first and parameter second, the same order the sequence constructor reads.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[] { payload, parameter };
        return new DerSequence(items);
    }
}

/// <summary>
/// Shared comparer that delegates each string comparison to TextUtilities.CompareAsStrings.
/// </summary>
internal sealed class InvariantStringComparer : System.Collections.Generic.IComparer<string>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly InvariantStringComparer Instance = new InvariantStringComparer();
    public int Compare(string x, string y)
    {
        return TextUtilities.CompareAsStrings(x, y);
    }
}
