/*
 * Stores a pair of unsigned pivot values that serialize as eight bytes, X first and then Y.
 */
using System.IO;

internal sealed class PivotHolder : IBinarySerializable
{
	private uint pivotX;

	private uint pivotY;

	public uint GetPivotX()
	{
		return pivotX;
	}

	public void SetPivotX(uint value)
	{
		pivotX = value;
	}

	public uint GetPivotY()
	{
		return pivotY;
	}

	public void SetPivotY(uint value)
	{
		pivotY = value;
	}

	public void Load(BinaryReader reader)
	{
		// Load reads in the same order that Save writes, and it throws if fewer than eight bytes
		// remain.
		SetPivotX(reader.ReadUInt32());
		SetPivotY(reader.ReadUInt32());
	}

	public void Save(BinaryWriter writer)
	{
		writer.Write(GetPivotX());
		writer.Write(GetPivotY());
	}
}
