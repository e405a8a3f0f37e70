/*
 * Builds a CffFont from the first table of a font file by handing a stream over that table to a
 * record processor, and records in Offset how many bytes the processor consumed. Running out of
 * data is tolerated only when the table registry is in lenient mode; the font object built so far
 * is then returned.
 */
using System;
using System.IO;

/// <summary>
/// Loads a font from the first table of a font file.
/// </summary>
internal sealed class DataRecordReader : FontFile3
{
    private CffFont font;
    private LookupKey table;

    public override DocumentBase Load(FontFile file)
    {
        try
        {
            // Only the first table is read; Offset is cleared so a failed parse does not leave an
            // earlier value behind.
            table = file.GetTables()[0];
            font = new CffFont(file);
            Offset = 0L;
            ParseTable();
        }
        catch (EndOfStreamException ex)
        {
            // In lenient mode a truncated table is not an error and the partly built font is
            // returned.
            if (TableRegistry.GetInstance().GetState() != TableMode.Lenient)
            {
                throw new MetafileFormatException(StringDecoder.DecodeString(312640914), ex);
            }
        }
        catch (FontFormatException)
        {
            // Font format errors pass through unchanged, while any other exception is wrapped
            // below.
            throw;
        }
        catch (Exception ex)
        {
            throw new MetafileFormatException(StringDecoder.DecodeString(312640914), ex);
        }
        return font;
    }

    private void ParseTable()
    {
        using (BinaryStreamReader2 reader = new BinaryStreamReader2(table.GetScope(), table.GetScope().GetLength()))
        {
            long start = reader.GetPosition();
            MetafileRecordProcessor processor = new MetafileRecordProcessor(reader, font);
            // The processor returns the font to keep, which replaces the one passed in.
            font = processor.Process();
            // Bytes consumed by the processor, measured from where the reader started.
            Offset = reader.GetPosition() - start;
        }
    }
}
