/*
 * Builds a record of kind 2146 whose payload layout depends on the colour model. A theme colour
 * gets a 40-byte payload with the colour written at offset 24 and the low byte of the index at 20.
 * Other colours get 20 bytes. Bytes 0 and 1 are fixed, byte 12 holds the payload length, and bytes
 * 16-19 hold the full index in the platform's byte order.
 */
using System;

internal sealed class SessionRequestPacket : PayloadRecord
{
	public SessionRequestPacket(int index, CellColor color)
	{
		SetKind((short)2146);
		if (color.anik() == ColorModel.Theme)
		{
			SetSize((short)40);
			payload = new byte[40];
			payload[12] = 40;
			payload[20] = (byte)index;
		}
		else
		{
			SetSize((short)20);
			payload = new byte[20];
			payload[12] = 20;
		}

		payload[0] = 98;
		payload[1] = 8;
		Array.Copy(BitConverter.GetBytes(index), 0, payload, 16, 4);
		if (color.anik() == ColorModel.Theme)
		{
			FormulaRecordWriter.WriteNumericValue(color, payload, 24);
		}
	}

	/// <summary>
	/// Always builds the 40-byte form, whatever the colour model, so the colour is written at
	/// offset 24 in every case.
	/// </summary>
	public SessionRequestPacket(int index, int option, CellColor color)
	{
		SetKind((short)2146);
		SetSize((short)40);
		payload = new byte[40];
		payload[0] = 98;
		payload[1] = 8;
		payload[12] = 40;
		Array.Copy(BitConverter.GetBytes(index), 0, payload, 16, 4);
		payload[20] = (byte)index;
		FormulaRecordWriter.WriteNumericValue(color, payload, 24);
	}
}
