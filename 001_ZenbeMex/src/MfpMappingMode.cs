using System.IO;

#pragma warning disable 1591

/// <summary>
/// Fixed 14-byte record: 2 + 4 + 2 + 2 + 4 bytes, in field order.
/// </summary>
internal sealed class MfpMappingMode
{
	/// <summary>
	/// A 16-bit unsigned, has 19778 value.
	/// </summary>
	internal ushort Mm = 0x4d42;
	/// <summary>
	/// A 32-bit unsigned integer.
	/// </summary>
	internal uint xExt;
	/// <summary>
	/// A 16-bit unsigned integer that specifies a reserved field.
	/// </summary>
	internal ushort Reserved1;
	/// <summary>
	/// A 16-bit unsigned integer that specifies a reserved field.
	/// </summary>
	internal ushort Reserved2;
	/// <summary>
	/// A 32-bit unsigned integer.
	/// </summary>
	internal uint Checksum;

	internal MfpMappingMode()
	{
	}

	/// <summary>
	/// Reads MfpMappingMode structure from the specified BinaryReader.
	/// </summary>
	internal void ReadFrom(BinaryReader br)
	{
		// The read order must match WriteTo field for field, or a round trip shifts every later
		// field.
		Mm = br.ReadUInt16();
		xExt = br.ReadUInt32();
		Reserved1 = br.ReadUInt16();
		Reserved2 = br.ReadUInt16();
		Checksum = br.ReadUInt32();
	}

	/// <summary>
	/// Writes MfpMappingMode structure to the specified BinaryWriter.
	/// </summary>
	internal void WriteTo(BinaryWriter bw)
	{
		// The signed casts keep the bit pattern, so values above the signed range round-trip
		// unchanged.
		bw.Write((short)Mm);
		bw.Write((int)xExt);
		bw.Write((short)Reserved1);
		bw.Write((short)Reserved2);
		bw.Write((int)Checksum);
	}
}
#pragma warning restore 1591
