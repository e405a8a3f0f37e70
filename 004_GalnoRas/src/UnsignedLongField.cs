/*
 * Decodes Payload() big-endian as an unsigned 64-bit integer and labels it with its decimal text.
 */
using GalnoRas.Search.Options;

internal sealed class UnsignedLongField : ValueHolder3<ulong>
{
	public override ElementDataType Kind()
	{
		return ElementDataType.UnsignedInteger;
	}


	public override ulong Compute()
	{
		return BigEndianConverter.ToUInt64BigEndian(Payload());
	}

	public override string Label()
	{
		return Compute().ToString();
	}
}
