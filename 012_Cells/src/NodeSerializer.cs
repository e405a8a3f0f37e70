/*
 * Builds a 17-byte body for record type 170 from a PercentileRule: one flags byte followed by two
 * doubles in BitConverter byte order.
 */
using System;
#pragma warning disable CS0626

internal sealed class NodeSerializer : RecordBase3
{
	internal NodeSerializer()
	{
		typeCode = 170;
	}

	internal void Serialize(PercentileRule rule)
	{
		bodyBytes = new byte[17];
		// Bits 1 and 2 come from bcba() and bcbb(). Bit 4 marks a non-null bcbd(); only then are
		// bytes 9–16 filled, and otherwise they stay zero.
		bodyBytes[0] = (byte)(((rule.bcba() ? 1 : 0) | (rule.bcbb() ? 2 : 0) | ((rule.bcbd() == null) ? 0 : 4)) & 0xFF);
		Array.Copy(BitConverter.GetBytes((double)rule.bcbc()), 0, bodyBytes, 1, 8);
		if (rule.bcbd() != null)
		{
			Array.Copy(BitConverter.GetBytes((double)rule.bcbd()), 0, bodyBytes, 9, 8);
		}
	}
}
