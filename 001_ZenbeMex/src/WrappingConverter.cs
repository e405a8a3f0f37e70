/*
 * Wraps another converter of the same value type, copying its settings into this instance at
 * construction and forwarding type queries, reads and most writes to it. Writes may instead take a
 * shortcut that calls a delegate held by the current type info. The flag answered by aFViFB is
 * captured once in the constructor.
 */
using System;
using ns137;

internal sealed class WrappingConverter<T0> : HFV<T0>
{
	private readonly aFV<T0> innerConverter;

	private readonly bool cachedFlag;

	public WrappingConverter(aFV<T0> innerConverter)
	{
		this.innerConverter = innerConverter;
		this.U(innerConverter.I());
		this.q(innerConverter.Q());
		this.D(innerConverter.a());
		this.k(innerConverter.y());
		this.R(innerConverter.L());
		this.P(innerConverter.i());
		// Read once here; aFViFB returns this stored value instead of asking the inner converter
		// again.
		this.cachedFlag = innerConverter.i();
	}

	internal aFV<T0> GetInner()
	{
		return innerConverter;
	}

	internal override Type QFViFT()
	{
		return GetInner().QFViFT();
	}

	internal override Type QFViFM()
	{
		return GetInner().QFViFM();
	}

	internal override QFV QFViFJ()
	{
		return GetInner().QFViFJ();
	}

	public override bool aFViFB()
	{
		return cachedFlag;
	}

	internal override bool QFViFw()
	{
		return GetInner().QFViFw();
	}

	internal override bool QFViFX()
	{
		return GetInner().QFViFX();
	}

	internal override bool QFViFp()
	{
		return GetInner().QFViFp();
	}

	internal override bool QFViFF()
	{
		return GetInner().QFViFF();
	}

	internal override bool aFViFO(ref DFI reader, Type typeToConvert, GFN options, [HFG] ref jFV state, out T0 value)
	{
		return GetInner().aFViFO(ref reader, typeToConvert, options, ref state, out value);
	}

	internal override bool aFViFb(hFI writer, T0 value, GFN options, ref oFI state)
	{
		pFI typeInfo = state.dya.B;
		// The delegate shortcut runs only when all four checks pass; any failing check sends the
		// value to the inner converter's write.
		if (!state.N && typeInfo.t3() && !kFN.t(state.dya.T) && !state.X())
		{
			((rFI<T0>)(object)typeInfo).c.Invoke(writer, value);
			return true;
		}
		return GetInner().aFViFb(writer, value, options, ref state);
	}

	internal override void QFViFM3(pFI typeInfo, GFN options)
	{
		GetInner().QFViFM3(typeInfo, options);
	}

	internal override sFV QFViFe3(EFU options)
	{
		return GetInner().QFViFe3(options);
	}
}
