/*
 * Holds a named sequence of IRegion values for an owner. GetValue returns the next value via
 * NextValue, GetBoxedValue passes it through source.aezz first, and Convert returns a region
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System;
internal sealed class TokenSlot : ValueSequence<IRegion>
{
	public TokenSlot(IDynamicObject owner, string name)
		: base(owner, name)
	{
	}

	public TokenSlot(IDynamicObject owner, string name, IRegion value)
		: base(owner, name, value)
	{
	}

	public TokenSlot(IDynamicObject owner, string name, IList<IRegion> values)
		: base(owner, name, values)
	{
	}

	[Obsolete("This constructor is for internal use only and might be phased out soon. Use instead the one with IList<T>.")]
	public TokenSlot(IDynamicObject owner, string name, IList values)
		: base(owner, name, values)
	{
	}

	public object GetBoxedValue()
	{
		return source.aezz((IRegion)NextValue());
	}

	public IRegion GetValue()
	{
		return (IRegion)NextValue();
	}

	protected override object Convert(IRegion value)
	{
		return value;
	}
}
