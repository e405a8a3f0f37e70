/*
 * Writes a payload entry as the njr value, then its njs array in one of two layouts, chosen by
 * d().
 */
using System.IO;

internal sealed class ArrayPayloadSerializer : StreamSerializerBase
{
	internal override void Serialize(DirectoryEntry entry, System.IO.Stream stream)
	{
		PayloadItem item = (PayloadItem)entry;
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(item.njr());

		// The cast to match d() must agree with njs's runtime type or it throws
		// InvalidCastException.
		if (item.d())
			BinaryWriteHelpers2.WriteLongEntries((ExtendedPayload[])item.njs(), writer);
		else
			BinaryWriteHelpers2.WriteOffsetEntries((ByteArray[])item.njs(), writer);
	}

	public ArrayPayloadSerializer() { }
}
