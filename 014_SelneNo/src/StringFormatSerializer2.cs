/*
 * Reads and writes the variable data that follows an EMF+ string format: tab stops first, then
 * character ranges. The number of each comes from the counts on the EmfPlusStringFormat, not from
 * the stream, so both sides must use the same header.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class StringFormatSerializer2
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData ReadStringFormatData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat stringFormat, System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData();
        if (stringFormat.TabstopCount > 0)
        {
            data.TabStops = AlignmentHelper.ReadTabStops(stringFormat.TabstopCount, reader);
        }

        if (stringFormat.RangeCount > 0)
        {
            // Ranges are read one after another into an array sized by RangeCount; a count of 3
            // reads three ranges. With a count of 0, CharRange keeps its default.
            EmfPlusCharacterRange[] ranges = new EmfPlusCharacterRange[stringFormat.RangeCount];
            for (int i = 0; i < ranges.Length; i++)
            {
                ranges[i] = EmfPlusCharacterRangeSerializer.ReadCharacterRange(reader);
            }

            data.CharRange = ranges;
        }

        return data;
    }

    public static void WriteStringFormatData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData data, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat stringFormat, System.IO.BinaryWriter writer)
    {
        if (stringFormat.TabstopCount > 0)
        {
            AlignmentHelper.WriteTabStops(data.TabStops, writer);
        }

        if (stringFormat.RangeCount > 0)
        {
            // Writes every entry in CharRange, so its length must equal RangeCount for the reader
            // to consume the same number.
            foreach (EmfPlusCharacterRange range in data.CharRange)
            {
                EmfPlusCharacterRangeSerializer.WriteCharacterRange(range, writer);
            }
        }
    }
}
