using System.IO;

/// <summary>
/// Writes a point of two short values.
/// </summary>
internal sealed class PairWriter2 : EntityWriterBase
{
    /// <summary>
    /// X is written before Y, each as a little-endian 16-bit value; readers must use the same
    /// order.
    /// </summary>
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable item)
    {
        ShortPoint point = (ShortPoint)item;
        writer.Write(point.GetX());
        writer.Write(point.GetY());
    }
}
