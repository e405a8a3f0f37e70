using System.IO;

/// <summary>
/// Serializes a single int as 4 bytes through BinaryWriter.
/// </summary>
internal sealed class IntRecord : IBinarySerializable
{
    internal int Value;

    internal IntRecord(int value)
    {
        Value = value;
    }

    void IBinarySerializable.WriteTo(BinaryWriter output)
    {
        output.Write(Value);
    }
}
