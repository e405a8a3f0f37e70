/*
 * Contract for writing an object to a BinaryWriter and reading it from a BinaryReader.
 */
using System.IO;

interface IBinarySerializable
{
    void Save(BinaryWriter writer);
    void Load(BinaryReader reader);
}
