/*
 * Wraps a new fFJ item in VFz only when AFj.t of the input is 2056.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class SingleKindFactory : HFB
{
	public SingleKindFactory(AFB source, aFZ options) : base(source, options)
	{
	}

	public override IFz aFBiFv(sFj d)
	{
		if (d == null || AFj.t(d) != 2056)
		{
			// For null d the message gets no suffix.
			throw new InvalidOperationException(YFP.O(-744901315) + d?.ToString());
		}
		fFJ item = new fFJ(VFt.n);
		item.MFuiFv(true, brz);
		return new VFz(item);
	}
}
