/*
 * Read takes a 32-bit integer, stores it in a ValueHolder built from the given image wrapper and
 * returns that holder through the ref; Write emits the holder's value.
 */
using System.IO;

internal sealed class WrappedRefSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 parameter, BinaryReader reader, DecoderTables3 mode)
    {
        ValueHolder colorParam = new ValueHolder(parameter);
        colorParam.SetValue(reader.ReadInt32());
        parameter = colorParam;
        return true;
    }
    
    public override void Write(ImageWrapper2 parameter, BinaryWriter writer, ResourceHolder7 mode)
    {
        ValueHolder colorParametr = parameter as ValueHolder;
        writer.Write(colorParametr.GetValue());
    }
}
