/*
 * Stores a RasterBlockSerializer block behind a 32-bit byte-length prefix. ReadBlock reads the
 * prefix and hands it on; WriteBlock serializes into memory first so the length is known before
 * the data is written.
 */
using System.IO;

internal static class BlockSerializer3
{
	public static ValueCarrier ReadBlock(BinaryReader reader)
	{
		ValueCarrier carrier = new ValueCarrier();
		int length = reader.ReadInt32();
		carrier.SetValue(RasterBlockSerializer.ReadBlock(reader, true, length));
		return carrier;
	}

	public static void WriteBlock(ValueCarrier carrier, BinaryWriter writer)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter blockWriter = new BinaryWriter(memoryStream))
			{
				RasterBlockSerializer.WriteBlock(carrier.GetValue(), blockWriter, true);
				writer.Write((int)memoryStream.Length);
				writer.Write(memoryStream.ToArray());
			}
		}
	}
}
