/*
 * Serializes a PositionedItems entity: writes X, moves the stream to absolute offset X unless X is
 * 768, then writes the Y count and Y arc items.
 */
using System.IO;

internal sealed class BinaryRecordWriter9 : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable entity)
    {
        PositionedItems items = (PositionedItems)entity;
        writer.Write(items.GetX());
        if (items.GetX() != 768)
        {
            writer.BaseStream.Seek(items.GetX(), SeekOrigin.Begin);
        }

        writer.Write(items.GetY());
        // Y drives the loop, so GetItems must hold at least Y entries.
        for (int i = 0; i < items.GetY(); i++)
        {
            new ArcDataWriter().WriteTo(writer, items.GetItems()[i]);
        }
    }
}
