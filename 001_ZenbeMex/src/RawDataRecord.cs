/*
 * Record built either from a UCt source or a raw byte array, with one factory method per base
 * constructor.
 */
using ZenbeMex;

internal sealed class RawDataRecord : ACt
{
	protected internal RawDataRecord(UCt uct)
		: base(uct)
	{
	}

	protected internal RawDataRecord(byte[] bytes)
		: base(bytes)
	{
	}

	public static RawDataRecord FromSource(UCt uct)
	{
		return new RawDataRecord(uct);
	}

	public static RawDataRecord FromBytes(byte[] bytes)
	{
		return new RawDataRecord(bytes);
	}
}
