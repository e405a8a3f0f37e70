using System.IO;

/// <summary>
/// Writes a FloatPair as its horizontal value followed by its vertical value.
/// </summary>
internal sealed class DanWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, BinaryWriter binaryWriter)
    {
        FloatPair pair = (FloatPair)value;
        binaryWriter.Write(pair.GetHorizontal());
        binaryWriter.Write(pair.GetVertical());
    }
}
