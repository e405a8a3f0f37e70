/*
 * Wraps a non-null IntegerValue as a DocumentHandleBase and exposes it both directly and as its
 * Asn1Object handle.
 */
using System;

internal sealed class ChartWrapper : DocumentHandleBase
{
	private readonly IntegerValue value;

	public ChartWrapper(IntegerValue value)
	{
		this.value = value ?? throw new ArgumentNullException(StringTable.cgza(1246084732));
	}

	/// <summary>
	/// Null maps to null and an existing wrapper is returned as is, so wrappers never nest. Any
	/// other object is converted by IntegerValue.dbxi.
	/// </summary>
	public static ChartWrapper FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		if (source is ChartWrapper result)
		{
			return result;
		}
		return new ChartWrapper(IntegerValue.dbxi(source));
	}

	public static ChartWrapper Create(ValueSource2 source, bool flag)
	{
		return new ChartWrapper(IntegerValue.dbxi(source, flag));
	}

	public static ChartWrapper CreateAlternate(ValueSource2 source, bool flag)
	{
		return new ChartWrapper(IntegerValue.dbxj(source, flag));
	}

	public IntegerValue GetInner()
	{
		return value;
	}

	public override Asn1Object GetDataHandle()
	{
		return value;
	}
}
