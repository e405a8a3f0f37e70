/*
 * Builds a record of type 217 whose data is four 32-bit integer slots followed by the bytes
 * serialized from the given descriptor.
 */
using System;

internal sealed class BlockHeader : RecordBase3
{
	internal BlockHeader(int[] values, MarshalDescriptor descriptor)
	{
		this.recordType = 217;
		DeclarationBlob blob = new DeclarationBlob(descriptor);
		// Sixteen bytes are always reserved. Slots without a value stay zero, and values past the
		// fourth are ignored.
		int num = 16 + blob.data.Length;
		this.data = new byte[num];
		if (values.Length >= 1)
		{
			Array.Copy(BitConverter.GetBytes(values[0]), 0, this.data, 0, 4);
		}
		if (values.Length >= 2)
		{
			Array.Copy(BitConverter.GetBytes(values[1]), 0, this.data, 4, 4);
		}
		if (values.Length >= 3)
		{
			Array.Copy(BitConverter.GetBytes(values[2]), 0, this.data, 8, 4);
		}
		if (values.Length >= 4)
		{
			Array.Copy(BitConverter.GetBytes(values[3]), 0, this.data, 12, 4);
		}
		Array.Copy(blob.data, 0, this.data, 16, blob.data.Length);
	}
}
