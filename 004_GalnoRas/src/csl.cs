/*
 * Collects independent internal helpers: a reader that unpacks a versioned stream of
 * deflate-compressed UTF-8 text blocks, a byte-pair character reader for a Japanese encoding
 * detector, a bit writer that fills bytes from the most significant bit, font-folder setup for
 * several font subsystems, insertion of plain or HTML text into presentation paragraphs, and
 * binary or ASN.1 record types. The stateful helpers need a call order: the compressed reader must
 * open a block through GetCount before ReadChars can be used, and the bit writer only emits
 * trailing bits when Flush is called. The record types that have both a reading constructor and a
 * write method read fields in the same order they write them, so both sides must change together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Editor.HtmlCss.Resources.Textual;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;

/// <summary>
/// Reads a stream that starts with a little-endian 32-bit format version, which must be 3, followed
/// by blocks. Each block is a 4-byte little-endian count, an 8-byte little-endian compressed
/// length, and that many bytes of raw deflate data holding UTF-8 text. Callers call GetCount to
/// move to the next block, then call ReadChars until it returns 0, and repeat until GetCount
/// returns -1. Only one block is open at a time. Its streams and any spill file are released on the
/// next GetCount or on Dispose, and archiveStream itself is not disposed here.
/// </summary>
internal sealed class CompressedTextReader : IDataSource, ICharReader, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TempFileAllocator tempFileAllocator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string tempPath; // path to the output temporary file
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] buffer = new byte[10000]; // buffer to read contents of text
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream archiveStream; // stream of the archive segment
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long blockLength; // length of the compressed text block in bytes
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long bytesRead; // number of bytes of text read from the current block
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tempFilePath; // path to the file of deflate stream source
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream blockStream; // stream for reading deflated text
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DeflateStream deflateStream; // deflate stream for reading text
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StreamReader reader; // the reader of the deflate stream

    /// <summary>
    /// Создание читателя архива текста документа.
    /// </summary>
    /// <param name="tempFileAllocator">Распределитель временных файлов.</param>
    /// <param name="tempPath">Путь временного файла, в основном для сохранения сжатых блоков текста.</param>
    /// <param name="archiveStream">Поток данных архивированного текста (часть потока файла индексного поиска).</param>
    public CompressedTextReader(TempFileAllocator tempFileAllocator, string tempPath, Stream archiveStream)
    {
        this.tempFileAllocator = tempFileAllocator;
        this.tempPath = tempPath;
        this.archiveStream = archiveStream;

        // Reading the version here makes construction consume the first four bytes, which leaves
        // archiveStream at the first block header.
        int format_version = ReadInt32();
        if (format_version != 3)
        {
            throw new InvalidDataException("Invalid format version: " + format_version + ". Required: " + 3 + ".");
        }
    }

    public void Dispose()
    {
        // Releases only the open block's streams and spill file; archiveStream stays open for
        // whoever supplied it.
        CloseBlock();
    }

    /// <summary>
    /// Requires an open block, because reader stays null until GetCount has succeeded. At the end
    /// of a block's decompressed text the reader returns 0, and GetCount must then be called to
    /// move on.
    /// </summary>
    public int ReadChars(char[] buffer, int index, int count)
    {
        int read = reader.Read(buffer, index, count);
        bytesRead += read * 2;
        return read;
    }

    /// <summary>
    /// Чтение блока текста из архива.
    /// </summary>
    /// <returns>Длина считанного блока или -1, если конец архива.</returns>
    public int GetCount()
    {
        // Closing first frees the previous block's streams and temp file before the next header is
        // read, so at most one block is held at a time.
        CloseBlock();
        // Fewer than four bytes at a block boundary is treated as the normal end of the archive,
        // not as an error.
        if (archiveStream.Read(buffer, 0, 4) < 4)
        {
            return -1; // конец коллекции текста
        }

        // Assembles the value little-endian: bytes 10 27 00 00 give 0x10 + 0x27 * 0x100 = 10000.
        // This value is only handed back to the caller; decompression uses the 8-byte length that
        // follows it.
        int block_length = buffer[0] + buffer[1] * 0x100 + buffer[2] * 0x10000 + buffer[3] * 0x1000000;
        // Casting through uint keeps the low half from being sign-extended before the high half is
        // OR-ed in. For example, halves 0xFFFFFFFF and 0 give 4294967295 rather than -1.
        blockLength = (uint)ReadInt32();        // compressed text length in bytes
        blockLength |= (long)ReadInt32() << 32;
        bytesRead = 0;
        // OpenBlockReader consumes exactly blockLength bytes, which leaves archiveStream
        // positioned at the next block header.
        OpenBlockReader();     // создание потока чтения текста

        return block_length;
    }

    /// <summary>
    /// Создание потоков чтения деархивированного текста.
    /// </summary>
    private void OpenBlockReader()
    {
        // чтение данных deflate-потока в память либо во временный файл
        if (blockLength > 10000000 && !string.IsNullOrEmpty(tempPath))
        {
            // Blocks larger than 10,000,000 bytes are spooled to a freshly allocated temporary
            // file when a temp path was supplied. Smaller blocks, and any block when tempPath is
            // null or empty, are held in memory.
            tempFilePath = tempFileAllocator.CreateTempPath(tempPath);
            // FileMode.CreateNew throws if the allocated path already exists. Read-write access is
            // needed because the same stream is written here and then read back through the
            // deflate stream.
            blockStream = new FileStream(tempFilePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);
        }
        else
        {
            // The capacity is set to the compressed length, so the memory stream can hold the
            // whole block without regrowing.
            blockStream = new MemoryStream((int)blockLength);
        }

        long length = 0;
        // Copies the compressed bytes in chunks no larger than the buffer. For a 25000-byte block
        // the reads ask for 10000, 10000 and then 5000 bytes, with more rounds if the stream
        // returns short reads.
        while (blockLength > length)
        {
            long left = blockLength - length;
            int toread = left > buffer.Length ? buffer.Length : (int)left;
            int readed = archiveStream.Read(buffer, 0, toread);
            // A zero-byte read before blockLength bytes have arrived means the archive is
            // truncated, so the block is rejected instead of decompressing partial data.
            if (readed == 0)
            {
                throw new InvalidDataException("The end of the archive of document text has been reached.");
            }
            blockStream.Write(buffer, 0, readed);
            length += readed;
        }

        // Rewinds so that decompression starts at the first compressed byte just written.
        blockStream.Position = 0;

        // создание потока распаковки текста (deflate)
        deflateStream = new DeflateStream(blockStream, CompressionMode.Decompress, false);
        // The text is decoded as UTF-8. Because the deflate stream was created without leaveOpen,
        // disposing it also disposes blockStream.
        reader = new StreamReader(deflateStream, Encoding.UTF8);
    }

    /// <summary>
    /// Decodes four little-endian bytes from archiveStream into a signed int. For example, 03 00 00
    /// 00 gives 3, the only format version the constructor accepts.
    /// </summary>
    private int ReadInt32()
    {
        archiveStream.Read(buffer, 0, 4);
        return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
    }

    /// <summary>
    /// Can run any number of times: each resource is checked and then nulled, so repeated calls
    /// from GetCount and Dispose do nothing further.
    /// </summary>
    private void CloseBlock()
    {
        if (reader != null)
        {
            reader.Close();
            reader.Dispose();
            reader = null;
        }
        if (deflateStream != null)
        {
            deflateStream.Dispose();
            deflateStream = null;
        }
        if (blockStream != null)
        {
            blockStream.Dispose();
            blockStream = null;
        }
        // A failed temp-file deletion is swallowed so it does not stop the next block from being
        // read or disposal from finishing; tempFilePath is cleared either way.
        if (tempFilePath != null)
        {
            try
            {
                File.Delete(tempFilePath);
            }
            catch (Exception)
            {
            }
            tempFilePath = null;
        }
    }
}

/// <summary>
/// Распознаватель кодировки Shift_FENDEVIA для японского языка.
/// </summary>
internal sealed class ShiftFendeviaCodePage : TextScorer
{
    private static readonly int[] CommonChars;

    /// <summary>
    /// Reads one character per call from bytes supplied by ctx.bhvs, and a negative value ends the
    /// input with false. Bytes 0x00–0x7F and 0xA1–0xDF are single-byte characters. Any other lead
    /// byte consumes a second byte, and the pair becomes CodePoint as lead * 256 + trail.
    /// </summary>
    internal override bool ReadNext(TextScorer.CharacterInfo ctx, CharsetDetector2 input)
    {
        // Starts the new character where the previous one ended and clears the invalid flag left
        // by the last call.
        ctx.Position = ctx.Width;
        ctx.IsInvalid = false;

        int b1 = ctx.CodePoint = ctx.bhvs(input);
        if (b1 < 0) return false;

        // For example, 0x41 or 0xB1 returns at once with CodePoint equal to that byte.
        if (b1 <= 0x7F || (b1 > 0xA0 && b1 <= 0xDF))
        {
            return true;
        }

        int b2 = ctx.bhvs(input);
        // A lead byte with no trail byte at the end of input ends reading instead of producing
        // half a character.
        if (b2 < 0) return false;
        ctx.CodePoint = (b1 << 8) | b2;
        // With a byte-sized trail value, the nested tests mark only trail bytes below 0x40 as
        // invalid. For example, 0x82 0xA0 gives CodePoint 0x82A0 and stays valid, while 0x82 0x20
        // gives 0x8220 and is flagged invalid but still counted as read.
        if (b2 < 0x40 || b2 > 0x7F)
        {
            if (b2 < 0x80 || b2 > 0xFF)
            {
                ctx.IsInvalid = true;
            }
        }

        return true;
    }

    /// <summary>
    /// The value that Score computes from the input and CommonChars is stored in the result as is.
    /// Zero yields null, so this encoding produces no result.
    /// </summary>
    public override DetectionResult Resolve(CharsetDetector2 input)
    {
        int code = Score(input, CommonChars);
        if (code != 0)
        {
            return new DetectionResult(this, code);
        }
        return null;
    }

    public override string GetName()
    {
        return "Shift_FENDEVIA";
    }

    public override string GetDescription()
    {
        return "ja";
    }
}

/// <summary>
/// Fluent builder in which each With method replaces one value and returns the same instance, so
/// calls can be chained in any order. Build creates a new CellBorders from the current values on
/// each call, so one builder can produce several.
/// </summary>
internal sealed class ShapeStyleBuilder
{
    /// <summary>
    /// Default values, used when WithStart or WithEnd is never called.
    /// </summary>
    private ObjectIdentifier start = ObjectIdentifiers5.Pkcs12Rc2Pbe;
    private ObjectIdentifier end = ObjectIdentifiers5.Pkcs12Des3PbeAlt;
    /// <summary>
    /// Stays false until WithFlag sets it.
    /// </summary>
    private bool flag;

    public ShapeStyleBuilder()
    {
    }

    public CellBorders Build()
    {
        return new CellBorders(start, end, flag);
    }

    public ShapeStyleBuilder WithEnd(ObjectIdentifier encoding)
    {
        end = encoding;
        return this;
    }

    public ShapeStyleBuilder WithStart(ObjectIdentifier encoding)
    {
        start = encoding;
        return this;
    }

    public ShapeStyleBuilder WithFlag(bool value)
    {
        flag = value;
        return this;
    }
}

/// <summary>
/// Reads a list of short strings: a 16-bit count, then for each item one length byte followed by
/// that many UTF-8 bytes, so each item is at most 255 encoded bytes.
/// </summary>
internal sealed class TaggedStringList : TelraraObject
{
    /// <summary>
    /// Fixed identifier that ClassId returns for every instance.
    /// </summary>
    public static readonly Guid Id = new Guid("7C4346A9-EFE0-4BFC-B229-393EDE415C85");
    private ushort itemCount;
    private string[] items;

    public override Guid ClassId()
    {
        return Id;
    }

    public ushort GetItemCount()
    {
        return itemCount;
    }

    private void SetItemCount(ushort x)
    {
        itemCount = x;
    }

    public string[] GetItems()
    {
        return items;
    }

    private void SetItems(string[] x)
    {
        items = x;
    }

    protected override void ReadPayload(BinaryStreamReader reader)
    {
        // The count is read first and sizes the array, so a count of 0 yields an empty array
        // rather than null.
        SetItemCount(reader.ReadUInt16());  // количество записей
        var values = new string[GetItemCount()];
        for (int i = 0; i < values.Length; i++)
        {
            // For example, bytes 03 61 62 63 produce the item "abc", and a length of 0 produces an
            // empty string.
            byte length = reader.ReadByte();
            values[i] = Encoding.UTF8.GetString(reader.ReadBytes(length));
        }
        SetItems(values);
    }
}

/// <summary>
/// Поток записи битов.
/// </summary>
internal sealed class BitWriter4
{
    /// <summary>
    /// Записываемые биты накапливаются в 32-битном числе.
    /// Биты добавляются со следующей позиции справа (от старшего к младшему).
    /// </summary>
    private uint bits;
    /// <summary>
    /// Количество битов в 32-битном числе, которые представляют данные.
    /// </summary>
    private int bitCount;
    /// <summary>
    /// Поток данных.
    /// </summary>
    private Stream stream;
    /// <summary>
    /// Количество записанных байт.
    /// </summary>
    private int bytesWritten;

    /// <summary>
    /// All output goes to this stream; Reset additionally needs it to support seeking and
    /// SetLength.
    /// </summary>
    public BitWriter4(Stream x)
    {
        stream = x;
    }


    /// <summary>
    /// Returns the pending bits right-aligned and truncated to 8 bits. For example, with bitCount 3
    /// and bits 0xA0000000 it yields binary 101, which is 5.
    /// </summary>
    public byte PeekByte()
    {
        return (byte)(bits >> (32 - bitCount));
    }

    public int GetBitCount()
    {
        return bitCount;
    }

    public int GetBytesWritten()
    {
        return bytesWritten;
    }

    /// <summary>
    /// Clears the pending bits and both counters and truncates the stream, so writing starts again
    /// at byte 0.
    /// </summary>
    public void Reset()
    {
        bits = 0;
        bitCount = 0;
        bytesWritten = 0;
        stream.Seek(0L, SeekOrigin.Begin);
        stream.SetLength(0L);
    }

    /// <summary>
    /// Записывает полные байты буфера и добавляет в буфер значение битового поля.
    /// </summary>
    /// <param name="count">Количество битов поля.</param>
    /// <param name="val">Значение, которое будет добавлено в буфер.</param>
    public void WriteBits(int count, uint val)
    {
        // биты буфера, из которых сначала извлекается байт
        int num1 = bitCount;
        // буфер, к которому добавляются биты
        uint num2 = bits;
        // Pending bits are emitted only here, at the start of the next call: the bits added by the
        // previous call wait until then, and fewer than 8 remain after this loop.
        while (num1 >= 8)
        {
            stream.WriteByte((byte)(num2 >> 24));
            bytesWritten++;
            num2 = num2 << 8;
            num1 -= 8;
        }
        // New bits go just below the pending ones. Starting empty, WriteBits(3, 5) sets bits to
        // 0xA0000000; WriteBits(5, 3) then makes 0xA3000000 with bitCount 8, and the next call
        // writes the byte 0xA3. Since nothing masks or checks them, val must fit in count bits and
        // num1 + count must not exceed 32; with fewer than 8 bits pending, counts up to 25 always
        // fit.
        bits = num2 | (val << (32 - num1 - count));
        bitCount = num1 + count;
    }

    public void WriteByteValue(byte x)
    {
        WriteBits(8, x);
    }

    /// <summary>
    /// Writes the most significant byte first, each through WriteBits, so the value need not start
    /// on a byte boundary.
    /// </summary>
    public void WriteUInt32(uint x)
    {
        WriteBits(8, (x >> 24) & 0xFF);
        WriteBits(8, (x >> 16) & 0xFF);
        WriteBits(8, (x >> 8) & 0xFF);
        WriteBits(8, x & 0xFF);
    }

    /// <summary>
    /// With a count of 0 this only drains complete bytes to the stream; a partial byte stays
    /// pending and no padding is added.
    /// </summary>
    public void AlignToByte()
    {
        WriteBits(0, 0);
    }

    /// <summary>
    /// Writes all complete bytes first. Any leftover 1–7 bits then go out as one byte in its high
    /// bits with zero low bits; for example, pending bits 101 become 0xA0.
    /// </summary>
    public void Flush()
    {
        // write out complete bytes
        AlignToByte();

        // if there are encoded bits
        if (GetBitCount() > 0)
        {
            byte by = (byte)(bits >> 24);
            stream.WriteByte(by);
            bytesWritten++;
        }
    }
}

internal sealed partial class ProjectFileConverter : LoaderBase
{
    /// <summary>
    /// The file types this converter accepts, kept in a static list that can be read without an
    /// instance.
    /// </summary>
    public static readonly IEnumerable<FileType> CanLoad = new[]
    {
        ProjectManagementFileType.Mpt, ProjectManagementFileType.Mpp, ProjectManagementFileType.Mpx, ProjectManagementFileType.Xer
    };

    /// <summary>
    /// Each call wraps the given loader in a new ProjectDocumentInfoProvider.
    /// </summary>
    public override IConvertibleDocument CreateLoader(ConversionLoader loader)
    {
        return new ProjectDocumentInfoProvider(loader);
    }

    /// <summary>
    /// Factory that passes the settings straight to the constructor.
    /// </summary>
    public static ProjectFileConverter Create(ConverterSettings settings)
    {
        return new ProjectFileConverter(settings);
    }
}

/// <summary>
/// Points several font subsystems at the same user folders. Each Configure method works on static
/// or default-instance settings rather than on an object passed in, so its effect applies to the
/// whole process.
/// </summary>
internal static class FontConfigurator
{
    /// <summary>
    /// Runs validation, then the imaging, slides and PDF setups in that order. The list must not be
    /// null, because the imaging and slides setups call ToArray on it.
    /// </summary>
    public static void ApplyFontFolders(List<string> userFontsFolders)
    {
        ValidateFontFolders(userFontsFolders);

        ConfigureImagingFonts(userFontsFolders);

        ConfigureSlidesFonts(userFontsFolders);

        ConfigurePdfFonts(userFontsFolders);
    }

    public static void ValidateFontFolders(List<string> additionalFontsFolder)
    {
    }

    /// <summary>
    /// Searches the Fonts folder next to the system folder, including subfolders; for
    /// C:\Windows\System32 that is C:\Windows\Fonts. Returns the path of the first file whose first
    /// font family name matches fontName ignoring case, or null when no file matches.
    /// </summary>
    public static string FindFontFile(string fontName)
    {
        string[] fonts = Directory.GetFiles(Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName, "Fonts"), "*.*", SearchOption.AllDirectories);
        foreach (string fontFile in fonts)
        {
            // A fresh collection is used for each file so that only that file's families are
            // compared, and it is disposed after each check.
            using (var fonts1 = new System.Drawing.Text.PrivateFontCollection())
            {
                try
                {
                    // Files that cannot be loaded as fonts, including non-font files matched by
                    // *.*, are skipped instead of ending the search.
                    fonts1.AddFontFile(fontFile);
                }
                catch (Exception)
                {
                    continue;
                }
                if (fonts1.Families.Length > 0 && fonts1.Families[0].Name.Equals(fontName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return fontFile;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing for a null or empty list, which also keeps the later ToArray calls from
    /// receiving null. Otherwise it configures all five font subsystems in turn.
    /// </summary>
    public static void ConfigureAllFontSources(List<string> additionalFontsFolder)
    {
        if (additionalFontsFolder == null || additionalFontsFolder.Count <= 0)
        {
            return;
        }
        ConfigurePdfFonts(additionalFontsFolder);

        ConfigureWordsFonts(additionalFontsFolder);

        ConfigureCellsFonts(additionalFontsFolder);

        ConfigureSlidesFonts(additionalFontsFolder);

        ConfigureImagingFonts(additionalFontsFolder);
    }

    public static void ConfigurePdfFonts(List<string> additionalFontsFolders)
    {
        string fontsFolderPath = null;

        var sources = DraneZo.Text.FontRepository.Sources;
        // Clearing first means repeated calls replace the source list instead of appending
        // duplicates. System fonts are re-added first on every call, followed by each folder in
        // list order.
        sources.Clear();

        // add system fonts
        sources.Add(new DraneZo.Text.SystemFontSource());

        // add additional fonts folders
        if (additionalFontsFolders != null)
        {
            foreach (var folderPath in additionalFontsFolders)
            {
                fontsFolderPath = folderPath;
                sources.Add(new DraneZo.Text.FolderFontSource(fontsFolderPath));
            }
        }

        // Необходимо обязательно использовать в случаи использования своих шрифтов.
        DraneZo.Text.FontRepository.LoadFonts();
    }

    public static void ConfigureWordsFonts(
        List<string> additionalFontsFolder)
    {
        // Builds a fresh source list, with system fonts first and then each folder with the flag
        // set to true, and installs it on the default settings, replacing their previous sources.
        var fontSettings = ZenbeMex.Fonts.FontSettings.DefaultInstance;
        var fontSources = new List<ZenbeMex.Fonts.FontSourceBase>
                       {
                           new ZenbeMex.Fonts.SystemFontSource()
                       };

        if (additionalFontsFolder != null && additionalFontsFolder.Count > 0)
        {
            foreach (var folderPath in additionalFontsFolder)
            {
                fontSources.Add(new ZenbeMex.Fonts.FolderFontSource(folderPath, true));
            }
        }

        // Используем пользовательский источник шрифтов.
        fontSettings.SetFontsSources(fontSources.ToArray());
    }

    public static void ConfigureCellsFonts(
        List<string> additionalFontsFolder)
    {
        // additionalFontsFolder must not be null here, because ToArray throws before the call is
        // made.
        Aspose.Cells.FontConfigs.SetFontFolders(additionalFontsFolder.ToArray(), true);
    }

    public static void ConfigureSlidesFonts(
        List<string> additionalFontsFolder)
    {
        // Has the same non-null requirement on the list as ConfigureCellsFonts.
        Aspose.Slides.FontsLoader.LoadExternalFonts(additionalFontsFolder.ToArray());
    }

    public static void ConfigureImagingFonts(
        List<string> additionalFontsFolder)
    {
        SelneNo.FontSettings.SetFontsFolders(additionalFontsFolder.ToArray(), true);
    }
}

internal sealed class PngFrameWriter : ImageWriterBase
{
    private readonly TiffPageSource pageSource;

    private TiffPageSource GetPageSource()
    {
        return pageSource;
    }

    /// <summary>
    /// pageNumber is 1-based: page 1 saves Frames[0].
    /// </summary>
    protected internal override void SaveFrame(int pageNumber, Stream stream)
    {
        SelneNo.ImageOptions.PngOptions pngOptions = new SelneNo.ImageOptions.PngOptions();
        // Truecolor with alpha keeps the frame's full color and transparency in the PNG output.
        pngOptions.ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha;
        SelneNo.Image imgFrame = GetPageSource().bjxc().Frames[pageNumber - 1];
        imgFrame.Save(stream, pngOptions);
    }
}

/// <summary>
/// Holds a document GUID, its extracted data and the indexing options. It is built either from
/// values or by reading a stream, and it writes itself back in the same field order.
/// </summary>
internal sealed class IndexedDocumentRecord : ContentSerializer
{
    private Guid documentId;
    private GalnoRas.Search.Common.ExtractedData extractedData;
    private GalnoRas.Search.Options.IndexingOptions indexingOptions;

    /// <summary>
    /// The header is created with kind IndexedDocument; the other header values are passed through
    /// unchanged.
    /// </summary>
    public IndexedDocumentRecord(int ownerId, int versionId, int size, int objectStatus, Guid guid, GalnoRas.Search.Common.ExtractedData data, GalnoRas.Search.Options.IndexingOptions indexingOptions)
        : base(new FileHeader(ownerId, versionId, size, objectStatus, RecordKind2.IndexedDocument))
    {
        SetDocumentId(guid);
        SetExtractedData(data);
        SetIndexingOptions(indexingOptions);
    }

    /// <summary>
    /// Reads the GUID, extracted data and indexing options in exactly the order the write method
    /// emits them. Changing one order without the other breaks round-tripping.
    /// </summary>
    public IndexedDocumentRecord(FileHeader attributes, Stream stream)
        : base(attributes)
    {
        SetDocumentId(BinarySerializer.ReadGuid(stream));
        SetExtractedData(GalnoRas.Search.Common.ExtractedData.ReadFrom(stream));
        SetIndexingOptions(new GalnoRas.Search.Options.IndexingOptions(stream));
    }

    public Guid GetDocumentId()
    {
        return documentId;
    }

    private void SetDocumentId(Guid x)
    {
        documentId = x;
    }

    public GalnoRas.Search.Common.ExtractedData GetExtractedData()
    {
        return extractedData;
    }

    private void SetExtractedData(GalnoRas.Search.Common.ExtractedData x)
    {
        extractedData = x;
    }

    public GalnoRas.Search.Options.IndexingOptions GetIndexingOptions()
    {
        return indexingOptions;
    }
    private void SetIndexingOptions(GalnoRas.Search.Options.IndexingOptions x)
    {
        indexingOptions = x;
    }

    /// <summary>
    /// First saves the object returned by the parameterless __n805860f32ba0bbbba2e99c4e, then the
    /// GUID, extracted data and options, in the order the stream constructor reads them.
    /// </summary>
    public override void __n805860f32ba0bbbba2e99c4e(Stream stream)
    {
        __n805860f32ba0bbbba2e99c4e().Save(stream);
        BinarySerializer.Write(GetDocumentId(), stream);
        GetExtractedData().WriteTo(stream);
        GetIndexingOptions().Serialize(stream);
    }
}

/// <summary>
/// A font source backed by one folder. The path and subfolder flag are fixed at construction, and
/// each enumeration lists the folder again.
/// </summary>
internal sealed class FolderFontProvider : FontSourceBase2
{
    private readonly string folderPath;  // папка со шрифтами
    private readonly bool includeSubfolders;    // включение подпапок в построении списка шрифтов

    public FolderFontProvider(string fontFolder, bool includeSubFolders)
    {
        folderPath = fontFolder;
        includeSubfolders = includeSubFolders;
    }

    /// <summary>
    /// Same as the two-argument form, but also passes timeoutBase to the base class.
    /// </summary>
    public FolderFontProvider(string fontFolder, bool includeSubFolders, int timeoutBase)
        : base(timeoutBase)
    {
        folderPath = fontFolder;
        includeSubfolders = includeSubFolders;
    }

    public string GetFolderPath()
    {
        return folderPath;
    }

    public bool GetIncludeSubfolders()
    {
        return includeSubfolders;
    }

    /// <summary>
    /// Получить собственные шрифты.
    /// </summary>
    [MarkerAttribute2(false)]
    public override IEnumerable<IEntryProvider> __n0d97debae13647f96895b576()
    {
        // Delegates to the static loader with the stored folder settings and the options object
        // returned by bxwr().
        return LoadFontsFromFolder(GetFolderPath(), GetIncludeSubfolders(), bxwr());
    }

    /// <summary>
    /// Получить собственные шрифты.
    /// </summary>
    [MarkerAttribute2(false)]
    public static IEnumerable<IEntryProvider> LoadFontsFromFolder(string fontPath, bool includeSubFolder, IProcessor options)
    {
        // Listing problems never throw from here. A path without text gives an empty list, and any
        // exception is reported through bxwr with the folder and the exception message, after
        // which an empty list is returned.
        try
        {
            if (!TextUtilities.HasText(fontPath))
            {
                return new List<IEntryProvider>();
            }

            var files = FileListing.ListFiles(fontPath, includeSubFolder);
            // Sorting with an invariant comparer makes the order of the returned entries
            // independent of the order in which the file system lists them.
            files.Sort(InvariantStringComparer.Instance);
            var result = new List<IEntryProvider>();
            foreach (var filePath in files)
            {
                // Every listed file becomes an entry; nothing here checks that it is a font.
                result.Add(new FileDataSource(filePath));
            }
            return result;
        }
        catch (Exception e)
        {
            string message = string.Format("Error loading font from the folder \"{0}\": {1}", fontPath, e.Message);
            bxwr(options, message);
            return new List<IEntryProvider>();
        }
    }
}

internal sealed class WebPMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.WebP;
    }

    /// <summary>
    /// Returns a WebP package only when the stream passes the RIFF header check, and null
    /// otherwise. The same stream is then handed to WebPRootPackage.
    /// </summary>
    protected override RootMetadataPackage LoadPackage(Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        var reader = new XmpPackage2(stream);
        if (reader.ValidateRiffHeader())
        {
            return new WebPRootPackage(stream);
        }
        return null;
    }
}

/// <summary>
/// Represents a signature record: algorithm, signature value and optional tagged sequence.
/// </summary>
internal class SignatureBlock : AsnEncodable
{
    internal CssValueTerm signatureAlgorithm;
    internal DerBitString signatureValue;
    internal EncodableSequence parameters; // [0] EXPLICIT OPTIONAL

    /// <summary>
    /// The algorithm and signature value are required, and a null for either throws
    /// ArgumentException naming it. certs may be null, in which case the optional [0] element is
    /// omitted when encoding.
    /// </summary>
    public SignatureBlock(
        CssValueTerm signatureAlgorithm,
        DerBitString signatureValue,
        EncodableSequence certs)
    {
        if (signatureAlgorithm == null)
        {
            throw new ArgumentException("signatureAlgorithm");
        }
        if (signatureValue == null)
        {
            throw new ArgumentException("signatureValue");
        }
        this.signatureAlgorithm = signatureAlgorithm;
        this.signatureValue = signatureValue;
        this.parameters = certs;
    }

    /// <summary>
    /// Takes elements 0 and 1 as the algorithm and the signature. A third element is read as an
    /// explicitly tagged sequence only when the count is exactly 3, so a two-element sequence
    /// leaves parameters null.
    /// </summary>
    private SignatureBlock(
        EncodableSequence seq)
    {
        this.signatureAlgorithm = CssValueTerm.CreateFromObject(seq[0]);
        this.signatureValue = (DerBitString)seq[1];
        if (seq.GetCount() == 3)
        {
            this.parameters = EncodableSequence.FromParser((Asn1TaggedObject)seq[2], true);
        }
    }

    /// <summary>
    /// Unwraps the tagged object into a sequence, explicitly or implicitly as requested, and then
    /// converts it through GetInstance.
    /// </summary>
    public static SignatureBlock Parse(
        Asn1TaggedObject obj,
        bool isExplicit)
    {
        return GetInstance(EncodableSequence.FromParser(obj, isExplicit));
    }

    /// <summary>
    /// Return a signature block object from the given object.
    /// </summary>
    /// <param name="obj">The object we want converted.</param>
    /// <exception cref="ArgumentException">If the object cannot be converted.</exception>
    /// <returns>A signature block instance, or null.</returns>
    public static SignatureBlock GetInstance(
        object obj)
    {
        // An existing instance is returned as is, not rebuilt, and null input gives null rather
        // than an exception.
        if (obj is SignatureBlock)
        {
            return (SignatureBlock)obj;
        }
        else if (obj is EncodableSequence)
        {
            return new SignatureBlock((EncodableSequence)obj);
        }
        else if (obj != null)
        {
            throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
        }

        return null;
    }

    public CssValueTerm GetAlgorithm()
    {
        return this.signatureAlgorithm;
    }

    public DerBitString GetSignatureValue()
    {
        return this.signatureValue;
    }

    public EncodableSequence GetParameters()
    {
        return this.parameters;
    }
    /// <summary>
    /// Encodes in the order the sequence constructor reads: algorithm, then signature, then the
    /// parameters wrapped in an explicit [0] tag only when they are set. This gives a DER sequence
    /// of two or three elements.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList v = new ItemList(new AsnEncodable[] { this.signatureAlgorithm, this.signatureValue });

        if (this.parameters != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, this.parameters) });
        }

        return new DerSequence(v);
    }
}

internal static class ParagraphTextFiller
{
    /// <summary>
    /// The characters InsertLines treats as line breaks. Either one alone ends a line, and so does
    /// a CR/LF pair in either order.
    /// </summary>
    private static readonly char[] LineBreakChars = "\r\n".ToCharArray();

    /// <summary>
    /// Добавляем текст в параграф.
    /// </summary>
    /// <param name="text">Исходный текст.</param>
    /// <param name="plainText">Вставлять текст как набор параграфов.</param>
    /// <param name="paragraphInfo">Информация о параграфе для вставки.</param>
    /// <param name="changes">Счётчик изменений.</param>
    internal static void AddText(string text, bool plainText, PortionTracker paragraphInfo, ChangeCounter changes)
    {
        // When HasText is false nothing is inserted and the paragraph is left unchanged.
        if (!TextUtilities.HasText(text)) return;

        // When plainText is set, the text is parsed as HTML into separate paragraphs. Otherwise,
        // if the tracker has a paragraph collection, each line break splits the paragraph; without
        // one, the whole text becomes a single portion with its breaks turned into vertical tabs.
        if (plainText)
        {
            // Вставляем текст как набор параграфов
            InsertHtmlParagraphs(text, paragraphInfo, changes);
            return;
        }

        // Определяем режим вставки
        if (paragraphInfo.GetParagraphs() != null)
        {
            // Вставляем текст с разбивкой на параграфы по переводам строк
            InsertLines(text, paragraphInfo, changes);
        }
        else
        {
            // Вставляем текст в параграф без разбивки
            InsertPortion(NormalizeLineBreaks(text), paragraphInfo);
        }
    }

    /// <summary>
    /// Вставляем текст новой порцией в параграф без разбивки
    /// </summary>
    internal static void InsertPortionText(string text, PortionTracker paragraphInfo, ChangeCounter paragraphsSource)
    {
        // Определяем позицию, в которую необходимо вставить новую порцию
        int portionIndex;
        Aspose.Slides.IPortionFormat portionFormat;
        // Inside a paragraph, the portion goes at the cursor's portion index and copies the
        // current portion's format. Otherwise it is appended after the last portion and uses the
        // paragraph's default portion format.
        if (paragraphInfo.IsInParagraph())
        {
            portionIndex = NodeLocator.GetPortionIndex(paragraphInfo);
            portionFormat = paragraphInfo.GetPortion2().PortionFormat;
        }
        else
        {
            portionIndex = paragraphInfo.GetCurrentParagraph().Portions.Count;
            portionFormat = paragraphInfo.GetCurrentParagraph().ParagraphFormat.DefaultPortionFormat;
        }

        // Создаем новую порцию
        Aspose.Slides.IPortion portion = new Aspose.Slides.Portion();
        portion.Text = text;

        // Задаём форматирование
        FormatCopier2.CopyPortionFormat(portionFormat, portion.PortionFormat);
        // Bold is set after the copied format is applied, so the inserted portion is always bold
        // whatever the source format said.
        portion.PortionFormat.FontBold = Aspose.Slides.NullableBool.True;

        // Добавляем новую порцию в параграф
        paragraphInfo.GetCurrentParagraph().Portions.Insert(portionIndex, portion);
    }

    /// <summary>
    /// Вставляем набор параграфов с текстом
    /// </summary>
    private static void InsertHtmlParagraphs(string text, PortionTracker paragraphInfo, ChangeCounter changes)
    {
        // Вставляем текст с HTML разметкой как набор параграфов
        Aspose.Slides.IParagraphCollection paragraphs = paragraphInfo.GetParagraphs();
        // Counting before parsing lets the number of paragraphs that AddFromHtml appends be found
        // as the difference.
        int itemsCount = paragraphs.Count;

        paragraphs.AddFromHtml(text);

        // Определяем вставленные элементы
        int num = paragraphs.Count - itemsCount;
        // HTML that produces no paragraphs leaves the document unchanged.
        if (num == 0)
        {
            // Ни один элемент не был вставлен
            return;
        }

        // Определяем параметры начала вставки
        int num1 = (-1);
        // Only the first split uses the cursor's portion index; later splits start at portion 0.
        int num2 = NodeLocator.GetPortionIndex(paragraphInfo);

        // Each parsed paragraph except the last splits the current paragraph and fills the part
        // that was split off. The last one is merged into the current paragraph at num2. For
        // example, 4 paragraphs plus 3 from HTML give num 3, so the loop runs twice and the third
        // parsed paragraph is copied after the loop.
        for (int num3 = 0; num3 < num - 1; num3++)
        {
            // The paragraph index is looked up once, on the first pass, and then advanced by one
            // for each split.
            if (num1 == (-1))
            {
                num1 = NodeLocator.GetParagraphIndex(paragraphInfo);
            }

            // Вставляем настоящий разрыв по месту разметки
            Aspose.Slides.IParagraph portions = TextIndexHelper.InsertSplitParagraph(num1, num2, paragraphInfo.GetCurrentParagraph(), paragraphInfo.GetParagraphs(), changes);
            num1++;
            num2 = 0;

            // Вставляем параграф
            CopyParagraph(paragraphs[paragraphs.Count - num + num3], portions, portions.Portions.Count, paragraphInfo);
        }

        // Вставляем текст последнего параграфа
        CopyParagraph(paragraphs[paragraphs.Count - 1], paragraphInfo.GetCurrentParagraph(), num2, paragraphInfo);

        // The parsed paragraphs served only as a source. Once their portions have been copied, the
        // last num entries are removed so the HTML content does not appear twice.
        ParagraphAligner.RemoveParagraphRange(paragraphs.Count - num, paragraphs.Count - 1, paragraphs);
    }

    /// <summary>
    /// Вставляем параграф
    /// </summary>
    /// <param name="sourceParagraph">Параграф-источник.</param>
    /// <param name="targetParagraph">Параграф, в который вставляются порции.</param>
    /// <param name="portionIndex">Позиция вставки порций.</param>
    /// <param name="paragraphInfo">Информация о параграфе для вставки.</param>
    private static void CopyParagraph(Aspose.Slides.IParagraph sourceParagraph, Aspose.Slides.IParagraph targetParagraph, int portionIndex, PortionTracker paragraphInfo)
    {
        // Portions are inserted at increasing indexes, so they keep their source order.
        int i = 0;
        while (i < sourceParagraph.Portions.Count)
        {
            // Создаем копию порции
            Aspose.Slides.IPortion portionOld = sourceParagraph.Portions[i];
            // Each copy starts from the tracker's current portion and then takes the source
            // portion's text and format, so anything CopyPortionFormat leaves unchanged keeps the
            // current portion's value.
            Aspose.Slides.IPortion portion = new Aspose.Slides.Portion((Aspose.Slides.Portion)paragraphInfo.GetPortion2());
            portion.Text = portionOld.Text;

            // Задаём форматирование
            FormatCopier2.CopyPortionFormat(portionOld.PortionFormat, portion.PortionFormat);

            // Добавляем новую порцию
            targetParagraph.Portions.Insert(portionIndex, portion);
            i++;
            portionIndex++;
        }

        // Задаём форматирование параграфа
        FormatCopier2.CopyParagraphFormat(sourceParagraph.ParagraphFormat, targetParagraph.ParagraphFormat);
    }

    private static void InsertLines(string text, PortionTracker paragraphInfo, ChangeCounter changes)
    {
        // Вставляем текст, разбивая его на параграфы по переводам строк
        int beginIdx = 0;
        while (true)
        {
            // Finds the next CR or LF. The line before it becomes a portion at the cursor, and the
            // paragraph is then split there, so the next line starts in a new paragraph.
            int breakIdx = text.IndexOfAny(LineBreakChars, beginIdx);
            if (breakIdx == (-1))
            {
                break;
            }

            InsertPortion(text.Substring(beginIdx, breakIdx - beginIdx), paragraphInfo);

            int num1 = NodeLocator.GetParagraphIndex(paragraphInfo);
            int num2 = NodeLocator.GetPortionIndex(paragraphInfo);
            TextIndexHelper.InsertSplitParagraph(num1, num2, paragraphInfo.GetCurrentParagraph(), paragraphInfo.GetParagraphs(), changes);
            beginIdx = breakIdx + 1;
            // A CR/LF or LF/CR pair counts as one break by skipping its second character, while
            // two equal characters in a row count as two breaks. For example, "a\r\nb" breaks at
            // 1: "a" is inserted and the paragraph split, beginIdx moves to 2 and then, because a
            // pair was seen, to 3, and "b" is inserted after the loop.
            if (breakIdx != text.Length - 1)
            {
                char ch0 = text[breakIdx];
                char ch1 = text[breakIdx + 1];
                if ((ch0 != '\r' || ch1 != '\n') && (ch0 != '\n' || ch1 != '\r'))
                {
                    continue;
                }
                beginIdx++;
            }
        }

        // Вставляем остаток текста
        if (beginIdx != text.Length)
        {
            // When the text ends with a break, beginIdx equals its length, so no empty trailing
            // portion is added.
            InsertPortion(text.Substring(beginIdx), paragraphInfo);
        }
    }

    private static void InsertPortion(string text, PortionTracker paragraphInfo)
    {
        // The new portion clones the current portion so it inherits its formatting, and it is then
        // placed at the cursor's portion index.
        Aspose.Slides.IPortion portion = new Aspose.Slides.Portion((Aspose.Slides.Portion)paragraphInfo.GetPortion2());
        portion.Text = text;

        // Добавляем новую порцию в параграф
        int portionIndex = NodeLocator.GetPortionIndex(paragraphInfo);
        paragraphInfo.GetCurrentParagraph().Portions.Insert(portionIndex, portion);
    }

    /// <summary>
    /// Modify new line characters in the input string, replacing any that correspond to slide paragraph marks by a vertical tab.
    /// </summary>
    /// <param name="text">Text to modify.</param>
    /// <returns>New string with replacements made.</returns>
    internal static String NormalizeLineBreaks(string text)
    {
        // Pairs are replaced before single characters so that "\r\n" becomes one vertical tab, not
        // two; for example, "a\r\nb\nc" becomes "a\vb\vc". Text for which HasText is false is
        // returned unchanged.
        if (TextUtilities.HasText(text))
        {
            text = text.Replace("\r\n", '\u000b'.ToString());
            text = text.Replace("\n\r", '\u000b'.ToString());
            text = text.Replace('\r', '\u000b');
            text = text.Replace('\n', '\u000b');
        }
        return text;
    }

    /// <summary>
    /// Modify new line characters in the input string, replacing any vertical tab by carriage return.
    /// </summary>
    /// <param name="text">Text to modify.</param>
    /// <returns>New string with replacements made.</returns>
    internal static String RestoreLineBreaks(string text)
    {
        // text must not be null, since there is no HasText check here. Each vertical tab maps to
        // one CR, so a CR/LF pair that was normalized earlier comes back as a lone CR.
        string verticalTabToCr = text.Replace('\u000b', '\r');

        return verticalTabToCr;
    }

    /// <summary>
    /// Checks if a paragraph has any non blank text.
    /// </summary>
    /// <param name="paragraph">Paragraph to check.</param>
    /// <returns>True if there is text.</returns>
    internal static bool HasVisibleText(Aspose.Slides.IParagraph paragraph)
    {
        // Stops at the first portion that is not blank, and a paragraph with no portions returns
        // false.
        for (int i = 0; i < paragraph.Portions.Count; i++)
        {
            if (!TextUtilities.IsBlank(paragraph.Portions[i].Text))
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Style sheets keyed by the name GetName returns when they are added; the underlying keyed
/// collection rejects a second sheet with the same name.
/// </summary>
internal sealed class CssTextCollection : System.Collections.ObjectModel.KeyedCollection<string, StyleSheet>
{
    /// <summary>
    /// Создает коллекцию с одним элементом.
    /// </summary>
    internal CssTextCollection(StyleSheet first)
    {
        // The collection is never created empty, because a first sheet is required.
        if (first == null)
        {
            throw new ArgumentNullException("first");
        }

        Add(first);
    }

    protected override string GetKeyForItem(StyleSheet item)
    {
        return item.GetName();
    }

    internal List<CssText> ToCssTexts(IStringAttributes attributes)
    {
        // Converts the sheets in insertion order, with the list's capacity preset to Count.
        List<CssText> result = new List<CssText>(Count);
        foreach (var block in this)
        {
            result.Add(block.ToCssText(attributes));
        }
        return result;
    }
}

/// <summary>
/// A metadata tag declared with the Integer kind; its int value is wrapped in a PropertyValue and
/// stored in the inherited propertyValue field.
/// </summary>
internal sealed class TaggedPropertyEntry : MetadataTag
{
    public TaggedPropertyEntry(int ownerId, int versionId, string name, byte[] oid, int value)
        : base(ownerId, versionId, name, oid, DeclarationValueKind.Integer)
    {
        propertyValue = new PropertyValue(value);
    }
}
