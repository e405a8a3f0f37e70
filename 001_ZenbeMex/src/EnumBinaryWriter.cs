using System;
using System.IO;
using System.Text;
/// <summary>
/// Each record is a 2-byte tag followed by its value, written little-endian by BinaryWriter.
/// Strings use UTF-16 because of the encoding passed to the base class.
/// </summary>
internal sealed class EnumBinaryWriter : BinaryWriter
	{
		/// <summary>
		/// Creates an object to write to the specified stream.
		/// </summary>
		internal EnumBinaryWriter(Stream streamToWriteTo)
			: base(streamToWriteTo, Encoding.Unicode)
		{
		}

		/// <summary>
		/// Writes a byte record.
		/// </summary>
		internal void WriteTaggedByte(DecodeContext tag, int value)
		{
			WriteTag(tag);
			// The cast keeps only the low byte, so 300 is written as 44.
			Write((byte)value);
		}

		/// <summary>
		/// Writes a short(int16) record.
		/// </summary>
		internal void WriteTaggedShort(DecodeContext tag, int value)
		{
			WriteTag(tag);
			Write((short)value);
		}

		/// <summary>
		/// Writes an unsigned short(UInt16) record.
		/// </summary>
		internal void WriteTaggedUShort(DecodeContext tag, int value)
		{
			WriteTag(tag);
			Write((ushort)value);
		}

		/// <summary>
		/// Writes an int(int32) record.
		/// </summary>
		internal void WriteTaggedInt(DecodeContext tag, int value)
		{
			WriteTag(tag);
			Write(value);
		}

		/// <summary>
		/// Writes a boolean record.
		/// </summary>
		internal void WriteTaggedFlag(DecodeContext tag, bool value)
		{
			// Written as a byte record holding 1 or 0.
			WriteTaggedByte(tag, value ? 1 : 0);
		}

		/// <summary>
		/// Writes a record tag.
		/// </summary>
		internal void WriteTag(DecodeContext tag)
		{
			Write((ushort)tag);
		}
	}
