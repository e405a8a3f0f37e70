/*
 * Serializes a flags parameter through its color value: Read wraps the incoming parameter in a
 * WrappedValue2, sets its color from a 32-bit integer and hands the wrapper back through the ref,
 * and Write emits the wrapper's unsigned color value.
 */
using System.IO;

internal sealed class RefValueSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags parameter, BinaryReader reader, DecoderTables3 mode)
    {
        WrappedValue2 colorParam = new WrappedValue2(parameter);
        colorParam.SetColorValue(reader.ReadInt32());
        parameter = colorParam;
        return true;
    }

    public override void Write(CadEntityFlags parameter, BinaryWriter writer, ResourceHolder7 mode)
    {
        WrappedValue2 colorParametr = parameter as WrappedValue2;
        writer.Write(colorParametr.GetUnsignedColorValue());
    }
}
