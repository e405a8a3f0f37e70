/*
 * A character mapper for a font that maps every index to itself and writes font data to output
 * streams. Construction registers glyphs from the font source's column bounds and caches glyphs
 * from an iterator. The regular and bold loaders choose between exporting, encrypting, or reading
 * the original stream depending on flags of the font source, and the bold path rewrites the data
 * into a new archive. Italic loading throws.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class DocumentExporter : CharacterMapper
{

    public DocumentExporter(Font2 font)
        : base(font)
    {
        RegisterGlyphs();
    }

    private void RegisterGlyphs()
    {
        // GetGlyph is called only for its effect; its return value is discarded.
        foreach (ColumnBounds bounds in FontSource().clav().agvb().abeh())
            GetGlyph(bounds.cuiy());

        var iterator = FontSource().clav().agvf().abdw();
        while (iterator.aben())
            CacheGlyph(iterator.aber(), iterator.abes().cuiy());
    }

    protected override int MapCharacter(int index)
    {
        return index;
    }

    public override bool IsReady
    {
        get { return true; }
    }

    public override void LoadRegularStream(Stream stream)
    {
        if (FontSource().clce().aihd())
        {
            Exporter.epgo(FontSource(), stream);
            return;
        }

        if (FontSource().clce().aihe())
        {
            Encryptor3.cczp(FontSource(), stream, new DefaultSaveOptions());
            return;
        }

        // Neither flag set: the font's original stream goes with the output to StreamBytes.fact
        // and is disposed afterwards.
        using (Stream original = FontSource().clcd().brkg())
            StreamBytes.fact(original, stream);
    }

    public override void LoadBoldStream(Stream stream)
    {
        if (FontSource().clci())
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                Exporter.epgo(FontSource(), tempStream);
                // Rewinds the export so the archive reader starts from the beginning.
                tempStream.Position = 0;

                ExtractParts(tempStream, stream);
            }
        }
        else if (FontSource().clce().aihe())
        {
            Encryptor3.cczp(FontSource(), stream, new ArchiveWriter());
        }
        else
        {
            using (Stream original = FontSource().clcd().brkg())
                ExtractParts(original, stream);
        }
    }


    private static void ExtractParts(Stream sourceStream, Stream destination)
    {
        ZipArchive reader = new ZipArchive(sourceStream);
        reader.aosz();

        ArchiveWriter writer = new ArchiveWriter(reader.aotd().emzi());
        // Each entry of the source archive is saved under the same name in a new archive, which is
        // then written to the destination.
        foreach (KeyValuePair<string, RangeInfo> pair in reader.aote())
        {
            string name = pair.Key;
            writer.SaveFile(name, reader.aota(name));
        }

        writer.Load(destination);
    }

    public override void LoadItalicStream(Stream stream)
    {
        throw new System.NotSupportedException(StringTable.cgza(1247144315));
    }
}
