/*
 * Builds a ten-byte numeric cell record (kind 638): row, column and format take two bytes each at
 * offsets 0, 2 and 4. The number goes into the last four bytes in the first form that holds it
 * exactly, and the low two bits of byte 6 say which form was used. When no form fits, the Set
 * methods return false.
 */
using System;

internal sealed class NumericRecord : PayloadRecord
{
	internal NumericRecord()
	{
		SetKind(638);
		SetSize(10);
	}

	/// <summary>
	/// The int is widened to double, so both Set methods share one encoder.
	/// </summary>
	internal bool SetRecord(ushort row, ushort column, ushort format, int value)
	{
		this.payload = new byte[10];
		payload[0] = BitConverter.GetBytes(row)[0];
		payload[1] = BitConverter.GetBytes(row)[1];
		payload[2] = BitConverter.GetBytes(column)[0];
		payload[3] = BitConverter.GetBytes(column)[1];
		payload[4] = BitConverter.GetBytes(format)[0];
		payload[5] = BitConverter.GetBytes(format)[1];
		return this.EncodeNumber(value);
	}

	internal bool SetRecordDouble(ushort row, ushort column, ushort format, double value)
	{
		this.payload = new byte[10];
		payload[0] = BitConverter.GetBytes(row)[0];
		payload[1] = BitConverter.GetBytes(row)[1];
		payload[2] = BitConverter.GetBytes(column)[0];
		payload[3] = BitConverter.GetBytes(column)[1];
		payload[4] = BitConverter.GetBytes(format)[0];
		payload[5] = BitConverter.GetBytes(format)[1];
		return this.EncodeNumber(value);
	}

	/// <summary>
	/// Tries four forms in order, each tagged in the low two bits: 0 is the top half of the double,
	/// 2 is an integer, 1 is the top half of the value times 100, and 3 is an integer times 100.
	/// Any exception gives false.
	/// </summary>
	private bool EncodeNumber(double value)
	{
		try
		{
			byte[] bytes = BitConverter.GetBytes(value);

			// The top four bytes alone are exact only when the low four bytes are zero and the two
			// tag bits are already clear.
			if ((bytes[4] & 3) == 0)
			{
				if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0 && bytes[3] == 0)
				{
					payload[6] = bytes[4];
					payload[7] = bytes[5];
					payload[8] = bytes[6];
					payload[9] = bytes[7];

					return true;
				}
			}

			// Magnitudes under 536870911 keep n*4 inside int range. Multiplying by 4 clears the
			// low two bits, so adding 2 sets the tag without a carry; for example, 1000001 is
			// stored as 4000006.
			if (Math.Abs(value - (int)value) < double.Epsilon && Math.Abs((int)value) < 536870911)
			{
				int shifted = (int)value * 4;

				payload[6] = (byte)(BitConverter.GetBytes(shifted)[0] + 2);
				payload[7] = BitConverter.GetBytes(shifted)[1];
				payload[8] = BitConverter.GetBytes(shifted)[2];
				payload[9] = BitConverter.GetBytes(shifted)[3];

				return true;
			}
			else if (value > 1.7976931348623156E+306 || value < -1.7976931348623156E+306)
			{
				return false;
			}
			else
			{
				bytes = BitConverter.GetBytes(value * 100d);
				if ((bytes[4] & 3) == 0)
				{
					if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0 && bytes[3] == 0)
					{
						// Tag 1 means the stored top half is the value times 100.
						payload[6] = (byte)(bytes[4] + 1);
						payload[7] = bytes[5];
						payload[8] = bytes[6];
						payload[9] = bytes[7];

						return true;
					}
				}

				double scaled = value * 100d;
				if (Math.Abs(scaled - (int)scaled) < double.Epsilon && Math.Abs((int)scaled) < 536870911)
				{
					// Tag 3 means an integer that is the value times 100; for example, 12.34 would
					// give 1234, stored as 4936 plus 3.
					payload[6] = (byte)(BitConverter.GetBytes((int)scaled * 4)[0] + 3);
					payload[7] = BitConverter.GetBytes((int)scaled * 4)[1];
					payload[8] = BitConverter.GetBytes((int)scaled * 4)[2];
					payload[9] = BitConverter.GetBytes((int)scaled * 4)[3];

					return true;
				}
				else
				{
					return false;
				}
			}
		}
		catch (Exception)
		{
			return false;
		}
	}
}
