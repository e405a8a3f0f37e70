/*
 * Serialize writes an object through a BinaryWriter; its other overload returns an object from a
 * BinaryReader.
 */
using System.IO;

internal interface ISerializer
{
    void Serialize(object value, BinaryWriter writer);

    object Serialize(BinaryReader reader);
}
