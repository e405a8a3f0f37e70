/*
 * Decodes a byte array into a CachedRecord: a big-endian record count, then for each record a
 * big-endian X and Y followed by a Unicode label that PsdStreamHelper reads. GetVersion reports a
 * fixed 1054.
 */
using ZenviNor.FileFormats.Cad;
using System;

[StringValue]
internal sealed class ResourceTableReader2 : IBlobDecoder
{

    public int GetVersion()
    {
        return 1054;
    }

    public BinaryRecord Decode(byte[] byteArray)
    {
        CachedRecord cadOverlay = new CachedRecord();
        int count = BigEndianConverter.ReadInt32BigEndian(byteArray, 0);
        // Each record needs at least its 8 coordinate bytes, so a 28-byte array allows at most (28
        // - 4) / 8 = 3 records.
        if (count > (byteArray.Length - 4) / 8)
        {
            throw new ArgumentException("Record count exceeds the available data.", "byteArray");
        }
        cadOverlay.SetCount(count);
        if (cadOverlay.GetCount() > 0)
        {
            cadOverlay.SetXCoords(new int[cadOverlay.GetCount()]);
            cadOverlay.SetYCoords(new int[cadOverlay.GetCount()]);
            cadOverlay.SetLabels(new string[cadOverlay.GetCount()]);
        }
        int index = 4;
        for (int i = 0; i < cadOverlay.GetCount(); i++)
        {
            cadOverlay.GetXCoords()[i] = BigEndianConverter.ReadInt32BigEndian(byteArray, index);
            index += 4;
            cadOverlay.GetYCoords()[i] = BigEndianConverter.ReadInt32BigEndian(byteArray, index);
            index += 4;
            cadOverlay.GetLabels()[i] = PsdStreamHelper.ReadSwappedUnicodeAt(byteArray, index);
            // The offset moves forward by the label's measured size, so the next record starts
            // right after the label.
            index += PsdStreamHelper.MeasureUnicodeString(cadOverlay.GetLabels()[i]);
        }
        return cadOverlay;
    }
}
