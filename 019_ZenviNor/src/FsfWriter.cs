using System.IO;

/// <summary>
/// Writes the BinaryBlob's GetBytes result to the writer, and any other value type fails the cast.
/// </summary>
internal sealed class FsfWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, BinaryWriter binaryWriter)
    {
        BinaryBlob blob = (BinaryBlob)value;
        binaryWriter.Write(blob.GetBytes());
    }
}
