/*
 * Pairs an unsigned 16-bit Id with a signed 16-bit Delta, read from a stream as two big-endian
 * values, four bytes in all.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ZenviNor.CadExceptions;

internal struct OffsetPair
{
	internal ushort Id; internal short Delta;
	internal OffsetPair(ushort x, short y)
	{
		this.Id = x;this.Delta = y;
	}
	internal OffsetPair(BinaryStreamReader reader)
	{
		Id = reader.ReadBigEndianUInt16();
		Delta = (short)reader.ReadBigEndianInt16();
	}

	/// <summary>
	/// Writes Id then Delta, the same order the reading constructor expects.
	/// </summary>
	internal void WriteTo(CadBinaryWriter2 stream)
	{
		stream.WriteInt16((ushort)Id);
		stream.WriteInt16((short)Delta);
	}
}
