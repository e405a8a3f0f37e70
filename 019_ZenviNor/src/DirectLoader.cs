/*
 * Replaces the header with an EndOfFileRecord wrapping it, reading nothing.
 */
using System.IO;

internal sealed class DirectLoader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 zv, Stream inputFile)
	{
		EndOfFileRecord val = new EndOfFileRecord(zv);
		zv = val;
		return true;
	}
}
