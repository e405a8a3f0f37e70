/*
 * Serves a complete TrueType font through the font cache. The glyph map is loaded at construction,
 * and glyph indices pass through unchanged. When the context is embeddable, output is written from
 * the context by DocumentWriter; otherwise the source stream is used. SaveToStream additionally
 * validates and rebuilds the font table by table. PostScript export is refused, and glyph parsing
 * yields an empty result with a warning.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TrueTypeSubsetFont : FontCacheBase
{
    public TrueTypeSubsetFont(FontDescriptor2 afm) : base(afm)
    {
        // Runs once per instance, before any writing.
        LoadAFMGlyphsData();
    }
    private void LoadAFMGlyphsData()
    {
        foreach (LayoutMetrics item in GetContext().GetGlyphMap().GetMetrics().AsEnumerable())
        {
            // Plain metrics are registered first, then indexed metrics add their key-to-origin
            // mappings.
            GetGlyphIndex(item.GetOriginX());
        }
        var enumerator = GetContext().GetGlyphMap().GetIndexedMetrics().CreateEnumerator();
        while (enumerator.MoveNext())
        {
            SetMapping(enumerator.CurrentKey(), enumerator.CurrentValue().GetOriginX());
        }
    }
    protected override int MapGlyphIndex(int m_nIndex)
    {
        var nIndex = m_nIndex;
        return nIndex;
    }

    public override bool IsReady()
    {
        return true;
    }
    public override void WriteFontFile(Stream outputStream)
    {
        // An embeddable context is written by DocumentWriter; otherwise the source bytes are
        // copied unchanged.
        if (GetContext().IsEmbeddable())
        {
            var writer = new DocumentWriter();
            writer.Write(GetContext(), outputStream);
            return;
        }
        using (var fs = GetContext().GetSource().OpenStream())
        {
            StreamUtils.CopyStream(fs, outputStream);
        }
    }
    public override void SaveToStream(Stream outputStream)
    {
        if (GetContext().IsEmbeddable())
        {
            var memoryStream = new MemoryStream();
            try
            {
                var writer = new DocumentWriter();
                writer.Write(GetContext(), memoryStream);
                // Rewinds the stream after writing, because AddFontToStream reads from the current
                // position.
                memoryStream.Position = 0;
                AddFontToStream(memoryStream, outputStream);
            }
            finally
            {
                memoryStream.Dispose();
            }
        }
        else
        {
            using (var fs = GetContext().GetSource().OpenStream())
            {
                AddFontToStream(fs, outputStream);
            }
        }
    }
    private static void AddFontToStream(Stream inputStream, Stream outputStream)
    {
        var objTrueTypeReader = new SfntValidator(inputStream);
        // Validation runs before any table is read; tables are then copied under their own keys
        // into a container carrying the source directory's version.
        objTrueTypeReader.Validate();
        var objTTFontTables = new ExtendedOptions(objTrueTypeReader.GetTableDirectory().GetVersion());
        foreach (KeyValuePair<string, RecordHeader3> entry in objTrueTypeReader.GetTables())
        {
            string key = entry.Key;
            objTTFontTables.AddTable(key, objTrueTypeReader.Load(key));
        }

        objTTFontTables.WriteTo(outputStream);
    }
    public override void ExportToStream(Stream outputStream)
    {
        // Always throws; callers must use a different subset type for PostScript.
        throw new System.NotSupportedException("True Type simple subset is not supported in PostScript use True Type Compact subset instead.");
    }
    public override IntKeyDictionary<PageBufferHolder> ParseGlyphData(IProcessor processor)
    {
        // Logs a warning and returns an empty dictionary instead of throwing.
        FontCacheBase.AddMessage(processor, LogLevel3.Warning, "Parsing glyph data of full font is not supported.");
        return new IntKeyDictionary<PageBufferHolder>();
    }
}
