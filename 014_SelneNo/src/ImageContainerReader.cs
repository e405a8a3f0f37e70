/*
 * Recognizes a container by a fixed 32-bit signature, reads its composite section, then a
 * big-endian item count and that many child blocks through the handler registry.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class ImageContainerReader : PsdFormatHandler3
{
	public override bool IsValidStream(StreamContainer sourceData)
	{
		return IsSignatureValid(sourceData, 1868720672);
	}

	public override KeyedStreamBlock LoadImage(StreamContainer data)
	{
		CompositeRecord composite = new CompositeRecord(ReadSection(data, typeof(CompositeRecord), 1868720672));
		int val = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(data, 4L), 0);
		List<KeyedStreamBlock> array = new List<KeyedStreamBlock>();
		for (int i = 0; i < val; i++)
		{
			KeyedStreamBlock block = FormatHandlerRegistry2.LoadImage(data.Stream);
			if (block == null)
			{
				// When no handler loads a child, a 4-byte big-endian type is read and a default
				// keyed block stands in, so the item count is still met.
				int type = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(data, 4L), 0);
				block = new KeyedDataBlock(ClassIdentifier.CreateDefault(), type);
			}
			array.Add(block);
		}
		composite.Items = array.ToArray();
		return composite;
	}
}
