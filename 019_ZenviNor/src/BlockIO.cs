/*
 * Stores a PrimaryLinkHolder as an Int32 length prefix followed by a block handled by
 * RasterBlockSerializer, with its flag set to true in both directions.
 */
using System.IO;

internal static class BlockIO
{
	public static PrimaryLinkHolder ReadBlock(BinaryReader reader)
	{
		PrimaryLinkHolder holder = new PrimaryLinkHolder();
		int length = reader.ReadInt32();
		holder.SetPrimaryLink(RasterBlockSerializer.ReadBlock(reader, true, length));
		return holder;
	}

	public static void WriteBlock(PrimaryLinkHolder holder, BinaryWriter writer)
	{
		// The prefix is the Length of dute() on the primary link, and ReadBlock passes it back as
		// the block length.
		writer.Write(holder.GetPrimaryLink().dute().Length);
		RasterBlockSerializer.WriteBlock(holder.GetPrimaryLink(), writer, true);
	}
}
