/*
 * Record with marker byte 184 (0xB8), whose name is that byte in hex. It has no child list and
 * writes no value.
 */
using System.Collections.Generic;

internal sealed class MarkerTag : RecordBase4
{
	public override IList<IBinaryRecord> AsList()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ToHexString(184);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		writer.WriteByte(184);
	}

	protected internal override void WriteValue(ElementHolder2 holder)
	{
	}
}
