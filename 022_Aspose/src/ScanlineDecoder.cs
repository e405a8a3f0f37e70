/*
 * Rebuilds rows of rowLength bytes from rows of rowLength+1 bytes. The first byte of each row is
 * skipped, and every other byte is added to the byte in the same column of the previous row.
 * Decoding stops at the end of the data, keeping any partial last row.
 */
using System.Collections.Generic;
using System.IO;

internal static class ScanlineDecoder 
{
	public static byte[] UnfilterScanlines(byte[] data, int rowLength)
	{
		int column;
		byte[] previous = new byte[rowLength + 1];
		int value;
		List<byte> result = new List<byte>();
		using (MemoryStream stream = new MemoryStream(data))
		{
			bool reading = true;
			while (reading)
			{
				for (column = 0; column < rowLength + 1; column++)
				{
					value = stream.ReadByte();
					if (column != 0 || value == -1)
					{
						if (value != -1)
						{
							// Byte addition wraps, so 10 above and 250 here give 4.
							previous[column] = (byte) (previous[column] + value);
							result.Add(previous[column]);
						}
						else
						{
							reading = false;
							break;
						}
					}
				}
			}
		}
		return result.ToArray();
	}
}
