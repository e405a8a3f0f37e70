/*
 * Writes the cached font as a PostScript font resource. Save and SaveToStream both go through
 * WriteFont, each with a different export options object. WriteFont collects the keys of the index
 * cache into a sorted list and passes them to DocumentWriter with the preload flag. ExportToStream
 * wraps the Save output as a resource named from the cache key with its spaces removed, gives the
 * byte count, and writes the hex-encoded data for an ASCIIHexDecode filter, closed by ">". Reading
 * glyph paths is not supported: it logs a warning and returns an empty dictionary. Glyph indices
 * are passed through unchanged, and IsReady is always false.
 */
using System;
using System.IO;

internal sealed class PostScriptFontWriter
    : FontCacheBase

{
    private readonly bool _preloadGlyphs;

    public PostScriptFontWriter(FontDescriptor2 descriptor, bool preloadGlyphs)
        : base(descriptor)
    {
        this.ApplyDefaultMapping();

        this._preloadGlyphs = preloadGlyphs;
    }

    public override void Save(Stream stream)
    {
        this.WriteFont(stream, new ResourceArchive());
    }

    public override void SaveToStream(Stream stream)
    {
        this.WriteFont(stream, new ExtendedOptions());
    }

    public override void ExportToStream(Stream stream)
    {
        string fontName = this.GetContext().GetCacheKey().Replace(" ", "");
        // This writer is flushed but not disposed, so the caller's stream stays open after export.
        StreamWriter streamWriter = new StreamWriter(stream);
        streamWriter.WriteLine("/FontSetInit /ProcSet findresource begin");
        MemoryStream memoryStream = new MemoryStream();
        byte[] numArray;
        int headerLength;
        try
        {
            StreamWriter streamWriter1 = new StreamWriter(memoryStream);
            streamWriter1.WriteLine("StartData");
            // Flushing before Save puts "StartData" ahead of the font bytes, and the length
            // written later leaves that line out.
            streamWriter1.Flush();
            headerLength = (int)memoryStream.Length;
            Save(memoryStream);
            numArray = memoryStream.ToArray();
        }
        finally
        {
            memoryStream.Dispose();
        }
        // This line holds the resource name and the byte count, header excluded, ahead of the hex
        // body.
        streamWriter.WriteLine("/{0} {1}", fontName, numArray.Length - headerLength);
        streamWriter.WriteLine("currentfile /ASCIIHexDecode filter cvx exec");
        // The hex text covers the "StartData" line as well as the font bytes, in lower case with
        // two characters per byte and a line break every 36 bytes; for example, 100 bytes give
        // lines of 72, 72 and 56 characters.
        streamWriter.WriteLine(ConvertBytesToHex(numArray));
        streamWriter.WriteLine(">");
        streamWriter.Flush();
    }

    private static string ConvertBytesToHex(byte[] data)
    {
        var hexText = new System.Text.StringBuilder();
        for (int i = 0; i < data.Length; ++i)
        {
            if (i > 0 && i % 36 == 0)
                hexText.AppendLine();

            hexText.AppendFormat("{0:x2}", data[i]);
        }
        return hexText.ToString();
    }

    private void WriteFont(Stream stream, ExportOptions2 options)
    {
        var usedGlyphs = new SortedValueList<int>();
        // Each cache key is stored as both key and value, so the glyph list reaches DocumentWriter
        // in ascending order without duplicates.
        for (int i = 0; i < this.GetIndexCache().Count; ++i)
        {
            int unicode = this.GetIndexCache().KeyAt(i);
            usedGlyphs[unicode] = unicode;
        }

        var documentWriter = new DocumentWriter();
        documentWriter.Write(this.GetContext(), usedGlyphs, stream, this._preloadGlyphs, options);
    }

    public override IntKeyDictionary<PageBufferHolder> CreateGlyphPathReadingActivity(IProcessor processor)
    {
        // The empty dictionary gives the caller no glyph paths to use, and the warning goes to the
        // processor's log.
        FontCacheBase.AddMessage(processor, LogLevel3.Warning, "Parsing glyph data of OpenType(CFF) font is not supported.");
        return new IntKeyDictionary<PageBufferHolder>();
    }

    protected override int MapGlyphIndex(int glyphIndex)
    {
        return glyphIndex;
    }

    public override bool IsReady
    {
        get
        {
            return false;
        }
    }
}
