/*
 * Represents a font face whose glyph use is tracked by a ChannelReader and written out through an
 * IndexTableWriter. TryMapText asks the reader for a code per character and writes it through a
 * PostScriptWriter. The reader's clhc() entries then feed both BuildCodeMapping and the reversed
 * range entries in the body. WriteTo emits the header block, then the summary section, then the
 * data writer's contents. WriteData streams the reader's own data separately.
 */
using System.IO;
using System.Text;

internal sealed class TextLayoutFont : FontFaceBase
{
    private readonly SummaryReportSection summarySection;

    private readonly ImageDataWriter2 dataWriter;

    private readonly ChannelReader channelReader;

    public TextLayoutFont(RenderContext3 context, System.Drawing.FontStyle style, FontMetrics2 fontMetrics, CompressionKind
        compression, hpn
        flags)
      : base(context, style, fontMetrics, compression)
    {
        summarySection = new SummaryReportSection(context, this);
        dataWriter = new ImageDataWriter2(context);
        // Substitution comes from flag value 4 and must be set before the ChannelReader is built,
        // because two of the reader's arguments depend on IsSubstituted().
        SetSubstituted(CollectionHelper.ContainsFlags((int)flags, 4));
        fullName = BuildName();
        // The third argument is true only for a face that is not substituted and whose options
        // report the default PdfComplianceLevel from djqq().
        channelReader = new ChannelReader(fontMetrics, IsSubstituted(), !IsSubstituted() && context.GetOptions().djqq() == default(PdfComplianceLevel));
        // clgz is called once for 'A' here, before any text is mapped, and its result is
        // discarded.
        channelReader.clgz('A');
    }

    internal bool TryMapText(string text, PostScriptWriter
        writer)
    {
        bool result = false;
        for (int index = 0; index < text.Length; ++index)
        {
            char character = text[index];
            int num = channelReader.clgz(character);
            // A code of zero or more is written, and a code of zero or less sets the result, so
            // zero does both. For example, codes 5, 0 and -1 write 5 and 0 and return true.
            // All-positive codes return false.
            if (num >= 0)
            {
                writer.WriteUnicodeChar(num);
            }
            if (num <= 0)
            {
                result = true;
            }
        }
        return result;
    }

    public override void WriteData(Stream stream)
    {
        channelReader.clha(stream, false, IsSubstituted());
    }

    internal string BuildCodeMapping(int defaultWidth)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append('[');
        // Only entries whose width differs from defaultWidth are emitted, each as glyph id
        // followed by the width in brackets, both through HexEncoder.bsut. When every width
        // matches, the result is just the two outer brackets.
        for (int i = 0; i < channelReader.clhc().GetCount(); i++)
        {
            char code = (char)channelReader.clhc().GetKeyAt(i);
            int glyphId = (int)channelReader.clhc().GetValueAt(i);
            CharacterRangeInfo range = metrics.GlyphMap().cgpb(code);
            // The width is the high bound of the range that cgpb returns for the code, converted
            // by ScaleToEm before the comparison.
            int num = ScaleToEm(range.GetHighBound());
            if (num != defaultWidth)
            {
                stringBuilder.Append(HexEncoder.bsut(glyphId));
                stringBuilder.Append('[');
                stringBuilder.Append(HexEncoder.bsut(num));
                stringBuilder.Append(']');
            }
        }
        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    public override void WriteTo(IndexTableWriter
       writer)
    {
        // The header must come first, then the summary section, with the data writer's contents
        // last.
        WriteHeader(writer);
        summarySection.WriteTo(writer);
        WriteBody(writer);
    }

    protected override string GetEncodedName()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        result.Append('F');
        string text = string.Format(StringTable.GetString(1522550788), ayyg());
        for (int index = 0; index < text.Length; index++)
        {
            // After the leading F, each character is shifted up by 17 code points. For example,
            // digit 0 (code 48) becomes A (code 65), and 9 becomes J.
            result.Append((char)(text[index] + 17));
        }
        return result.ToString();
    }

    private void WriteHeader(
       IndexTableWriter writer)
    {
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522540990));
        writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522550795));
        writer.WriteEntry(StringTable.GetString(1522552492), StringTable.GetString(1522551038));
        // fullName is set by BuildName in the constructor, so it is ready before any header is
        // written.
        writer.WriteEntry(StringTable.GetString(1522556195), string.Format(StringTable.GetString(1522540962), fullName));
        writer.WriteEntry(StringTable.GetString(1522551016), string.Format(StringTable.GetString(1522911553), summarySection.ayyh()));
        writer.WriteEntry(StringTable.GetString(1522550977), dataWriter.ayyh());
        writer.WriteEndBlock();
        writer.WriteFooter();
    }

    private void WriteBody(
       IndexTableWriter writer)
    {
        dataWriter.WriteKey(StringTable.GetString(1522550960));
        dataWriter.WriteKey(StringTable.GetString(1522550917));
        dataWriter.WriteKey(StringTable.GetString(1522551665));
        dataWriter.WriteKey(StringTable.GetString(1522551649));
        dataWriter.WriteKey(StringTable.GetString(1522551644));
        dataWriter.WriteKey(StringTable.GetString(1522551601));
        dataWriter.WriteKey(StringTable.GetString(1522551599));
        dataWriter.WriteKey(StringTable.GetString(1522551579));
        dataWriter.WriteKey(StringTable.GetString(1522551566));
        dataWriter.WriteKey(StringTable.GetString(1522551766));
        dataWriter.WriteKey(StringTable.GetString(1522551756));
        dataWriter.WriteKey(StringTable.GetString(1522551712));
        dataWriter.WriteKey(StringTable.GetString(1522551709));
        // The range entries sit between the fixed keys, so moving this call moves them within the
        // written body.
        WriteRangeEntries();
        dataWriter.WriteKey(StringTable.GetString(1522551413));
        dataWriter.WriteKey(StringTable.GetString(1522551419));
        dataWriter.WriteKey(StringTable.GetString(1522940271));
        dataWriter.WriteKey(StringTable.GetString(1522940271));
        // Everything queued on dataWriter reaches the writer only at this step.
        dataWriter.WriteTo(writer);
    }

    private void WriteRangeEntries()
    {
        IntKeyedSortedList
           map = BuildReverseMap();
        // The count equals the number of distinct glyph values, which can be fewer than the
        // entries in clhc() when codes share a value.
        dataWriter.WriteKeyValue(StringTable.GetString(1522551351), HexEncoder.bsut(map.GetCount()));
        for (int i = 0; i < map.GetCount(); i++)
        {
            int num = map.GetKeyAt(i);
            int cid = (int)map.GetValueAt(i);
            dataWriter.WriteKeyValues(StringTable.GetString(1522551341), HexEncoder.bsvd(num), HexEncoder.bsvd(cid));
        }
        dataWriter.WriteKey(StringTable.GetString(1522551324));
    }

    private IntKeyedSortedList BuildReverseMap()
    {
        IntKeyedSortedList
           map = new IntKeyedSortedList();
        for (int i = 0; i < channelReader.clhc().GetCount(); i++)
        {
            int num = channelReader.clhc().GetKeyAt(i);
            int value = (int)channelReader.clhc().GetValueAt(i);
            // Keys and values swap roles here. When two codes map to the same value, the later
            // code in clhc() order replaces the earlier one.
            map[value] = num;
        }
        return map;
    }
}
