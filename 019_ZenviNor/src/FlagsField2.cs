/*
 * A FieldBase variant that sets a fixed layer info when constructed and whose short-valued setter
 * accepts only zero.
 */
using System;

internal sealed class FlagsField2 : FieldBase
{
	public FlagsField2(CadEntityFlags flags)
		: base(flags)
	{
		SetLayerInfo((CadLayerInfo)16386);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override short GetFlags()
	{
		short flags = base.GetFlags();
		return flags;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void __n64443d6bbed235c9ae6c1b54(short value)
	{
		// Any nonzero value throws before the base setter is reached.
		if (value != 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685649));
		}
		base.__n64443d6bbed235c9ae6c1b54(value);
	}
}
