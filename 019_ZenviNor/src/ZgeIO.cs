using System.IO;

/// <summary>
/// Reads six single-precision floats into an AffineMatrix7 and writes the values of its six
/// accessors back in order. C# evaluates constructor arguments left to right, so the first float
/// read becomes the first argument, and a round trip needs the accessors to follow that argument
/// order.
/// </summary>
internal sealed class ZgeIO
{
    public static AffineMatrix7 ReadZge(System.IO.BinaryReader dataReader)
    {
        return new AffineMatrix7(dataReader.ReadSingle(), dataReader.ReadSingle(), dataReader.ReadSingle(),
            dataReader.ReadSingle(), dataReader.ReadSingle(), dataReader.ReadSingle());
    }

    public static void WriteZge(System.IO.BinaryWriter binaryWriter, AffineMatrix7 limits)
    {
        binaryWriter.Write(limits.esqx());
        binaryWriter.Write(limits.esqy());
        binaryWriter.Write(limits.esqz());
        binaryWriter.Write(limits.esra());
        binaryWriter.Write(limits.esrb());
        binaryWriter.Write(limits.esrc());
    }
}
