/*
 * Builds a 12-byte record of kind 290. The first eight bytes hold entry.Ratio when positive, or
 * else the converted timestamp; the last four hold the metadata count, zero when null.
 */
using System;

internal sealed class DimensionsWriter : PayloadRecord
{
	internal DimensionsWriter(EntryBase entry)
	{
		SetKind(290);
		SetSize(12);
		payload = new byte[12];
		if (entry.Ratio > 0.0)
		{
			Array.Copy(BitConverter.GetBytes(entry.Ratio), 0, payload, 0, 8);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(DateConverter3.bbyy(entry.Timestamp, false)), 0, payload, 0, 8);
		}
		Array.Copy(BitConverter.GetBytes(((entry.Metadata != null) ? entry.Metadata.Count : 0)), 0, payload, 8, 4);
	}
}
