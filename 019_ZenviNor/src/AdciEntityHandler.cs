/*
 * Copies one point between a binary stream and a SettingValue element: WriteChunk reads a point
 * from the reader into the element, and WriteHeader writes the element's point through the writer.
 */
using System;
using System.Text;

internal sealed class AdciEntityHandler : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        SettingValue setting = element as SettingValue;
        // Any other element type fails with an ArgumentException that names this handler and the
        // type it received.
        if (setting == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        setting.SetPoint(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        SettingValue setting = element as SettingValue;
        if (setting == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        writer.WritePointYX(setting.GetPoint());
    }
}
