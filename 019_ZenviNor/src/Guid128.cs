/*
 * Fills the low then the high 64-bit half from 16 reader bytes, then returns a copy of the struct.
 */
using System.IO;
internal struct Guid128
{
	public ulong lowBits;
	public ulong highBits;
	public Guid128 ReadFrom(BinaryReader binaryReader)
	{
		lowBits = binaryReader.ReadUInt64();
		highBits = binaryReader.ReadUInt64();
		return this;
	}
}
