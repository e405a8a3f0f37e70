/*
 * Reads one arc association key record from a BinaryReader, in order: a 32-bit key point code, two
 * unsigned 64-bit values and a double distance. It fills this struct and returns a copy.
 */
using System.IO;
using ZenviNor.FileFormats.Dgn.V8.Model.Structs;

    /// <summary>
    /// Represents an arc association key record.
    /// </summary>
internal struct ArcKeyRecord
{
    public ArcAssociationKeyPoint KeyPoint;
    public ulong FirstValue;
    public ulong SecondValue;
    public double Distance;
    public ArcKeyRecord Read(BinaryReader reader)
    {
		KeyPoint = (ArcAssociationKeyPoint)reader.ReadInt32();
		FirstValue = reader.ReadUInt64();
		SecondValue = reader.ReadUInt64();
		Distance = reader.ReadDouble();
		return this;
	}
}
