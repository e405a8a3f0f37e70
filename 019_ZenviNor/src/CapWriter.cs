/*
 * Writes a line-cap record as its coded handle, then its data type as a 32-bit integer, then a
 * payload chosen by that type.
 */
using System.IO;

internal sealed class CapWriter : BinaryWritableBase {
    internal override void WriteTo(KindedBase kindedBase, BinaryWriter binaryWriter) {
        LineCapRecord lineCapRecord = (LineCapRecord)kindedBase;
        ArrayWriters2.WriteCodedValue(lineCapRecord.GetHandle(), binaryWriter);
        binaryWriter.Write((int)lineCapRecord.GetDataType());
        // Adjustable-arrow and default types each have their own serializer; any other type value
        // writes nothing after the type field.
        switch (lineCapRecord.GetDataType()) {
            case CustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow:
                new PlaybackInfoWriter().WriteTo(lineCapRecord.GetData(), binaryWriter);
                break;
            case CustomLineCapDataType.CustomLineCapDataTypeDefault:
                new StyleDataSerializer().WriteTo(lineCapRecord.GetData(), binaryWriter);
                break;
        }
    }
}
