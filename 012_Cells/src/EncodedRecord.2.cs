/*
 * Builds a record with type code 56 from the filter's fields. The body holds three 4-byte values
 * and one 2-byte value, followed by either a string or a fourth 4-byte value, depending on bthc.
 */
using System;

internal sealed class EncodedRecord : RecordBase3
{
	public EncodedRecord(RecordSource filter)
	{
		typeCode = 56;
		// 18 is the 14 fixed bytes plus four more. A string adds two bytes per character, so five
		// characters give 28.
		int num = 18;
		if (filter.bthc())
		{
			if (filter.btgv != null)
			{
				num += filter.btgv.Length * 2;
			}
		}
		bodyBytes = new byte[num];
		int destinationIndex = 0;
		Array.Copy(BitConverter.GetBytes(filter.btgu), 0, bodyBytes, destinationIndex, 4);
		destinationIndex += 4;
		Array.Copy(BitConverter.GetBytes(filter.btgx), 0, bodyBytes, destinationIndex, 4);
		destinationIndex += 4;
		Array.Copy(BitConverter.GetBytes(filter.btgy), 0, bodyBytes, destinationIndex, 4);
		destinationIndex += 4;
		Array.Copy(BitConverter.GetBytes(filter.btgz), 0, bodyBytes, destinationIndex, 2);
		destinationIndex += 2;
		if (filter.bthc())
		{
			BinaryCodec.WriteNullableString(bodyBytes, destinationIndex, filter.btgv);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(filter.btgw), 0, bodyBytes, destinationIndex, 4);
		}
	}
}
