/*
 * Writes a PositionRecord's X value and then its Y value to the stream through a BinaryWriter, and
 * returns true; any other entity type fails the cast.
 */
using ZenviNor;
using System.IO;

internal sealed class BinaryPairWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 entity, System.IO.Stream stream)
    {
        var position = (PositionRecord)entity;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(position.GetX());
        writer.Write(position.GetY());
        return true;
    }
}
