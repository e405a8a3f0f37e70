/*
 * Reads and writes a binary record whose 32-bit flag word ties bits 1, 2, 4, 16 and 32 to
 * attribute keys 31720 to 31740. c reports whether all five keys pass e.
 */
using System.IO;

internal static partial class JUY
{
	internal static void d(BinaryReader reader, DUY attributes)
	{
		// The two 16-bit values are read and then discarded. Only the flag word that follows is
		// used.
		reader.ReadInt16();
		reader.ReadInt16();
		afy flags = (afy)reader.ReadUInt32();
		GUY flagReader = new GUY(reader, attributes)
		{
			d = (uint)flags
		};
		flagReader.n(1u, 4, 31720);
		flagReader.n(2u, 4, 31725);
		flagReader.n(4u, 4, 31730);
		flagReader.n(16u, 4, 31735);
		flagReader.n(32u, 4, 31740);
		flagReader.g(4);
	}

	internal static void v(BinaryWriter writer, DUY attributes)
	{
		int position = (int)writer.BaseStream.Position;
		writer.Write((short)512);
		// The 2 bytes after 512 and the 4 flag bytes are skipped here. position and num are then
		// handed to T.
		writer.Seek(2, SeekOrigin.Current);
		writer.Seek(4, SeekOrigin.Current);
		ZUY flagWriter = new ZUY(writer, attributes);
		uint num = 0u;
		// Each true result from m sets one bit, using the same masks the reader uses. If only
		// 31725 and 31740 are true, num is 2|32 = 34.
		num |= (uint)(flagWriter.m(31720, 4) ? 1 : 0);
		num |= (uint)(flagWriter.m(31725, 4) ? 2 : 0);
		num |= (uint)(flagWriter.m(31730, 4) ? 4 : 0);
		num |= (uint)(flagWriter.m(31735, 4) ? 16 : 0);
		num |= (uint)(flagWriter.m(31740, 4) ? 32 : 0);
		flagWriter.n(4);
		flagWriter.T(position, num);
	}

	internal static bool c(DUY attributes)
	{
		return attributes.e(31720) && attributes.e(31725) && attributes.e(31730) && attributes.e(31735) && attributes.e(31740);
	}
}
