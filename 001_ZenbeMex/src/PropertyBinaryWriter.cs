/*
 * Writes each typed value after a 16-bit property id. The id is always written first, so a reader
 * can identify the value that follows.
 */
using System.IO;
using System.Text;


internal sealed class PropertyBinaryWriter : BinaryWriter
{
	/// <summary>
	/// Encoding.Unicode applies to any strings written through the base BinaryWriter.
	/// </summary>
	internal PropertyBinaryWriter(Stream stream)
		: base(stream, Encoding.Unicode)
	{
	}

	internal void WriteByteProperty(bDa id, int value)
	{
		WritePropertyId(id);
		Write((byte)value);
	}

	internal void WriteInt16Property(bDa id, int value)
	{
		WritePropertyId(id);
		Write((short)value);
	}

	internal void WriteUInt16Property(bDa id, int value)
	{
		WritePropertyId(id);
		Write((ushort)value);
	}

	internal void WriteInt32Property(bDa id, int value)
	{
		WritePropertyId(id);
		Write(value);
	}

	internal void WriteBoolProperty(bDa id, bool value)
	{
		// Stored as a single byte, 1 or 0.
		WriteByteProperty(id, value ? 1 : 0);
	}

	internal void WritePropertyId(bDa id)
	{
		Write((ushort)id);
	}
}
