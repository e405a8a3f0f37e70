/// <summary>
/// A UCX layer over a range of a WC9 source that answers lookups through the provider returned by
/// U().hC9iFd(). When T() is false, each query goes straight to the provider with the range bounds.
/// When T() is true, the provider's unbounded result is wrapped in mF4 or OF4 together with those
/// bounds. Constructors without an enabled flag pass true.
/// </summary>
internal class RangeFormatLayer : UCX
{
	public RangeFormatLayer(int index, WC9 source)
		: base(true, index, source)
	{
	}

	public RangeFormatLayer(int start, int end, WC9 source)
		: base(true, start, end, source)
	{
	}

	public RangeFormatLayer(bool enabled, int index, WC9 source)
		: base(enabled, index, source)
	{
	}

	public RangeFormatLayer(bool enabled, int start, int end, WC9 source)
		: base(enabled, start, end, source)
	{
	}

	internal RangeFormatLayer(int kind, int start, int end, WC9 source)
		: base(kind, start, end, source)
	{
	}

	internal override tC1 GC9iFb(int index)
	{
		// The passed index is overwritten, so both GC9iFb and GC9iFm always query index 3.
		index = 3;
		GC9 provider = U().hC9iFd();
		if (!T())
		{
			return provider.GC9iFm(index, VCXiFd(), VCXiFv());
		}
		return new mF4(VCXiFd(), VCXiFv(), provider.GC9iFb(index));
	}

	internal override tC1 GC9iFm(int index, int start, int end)
	{
		index = 3;
		GC9 provider = U().hC9iFd();
		if (!T())
		{
			return provider.GC9iFm(index, start, end);
		}
		return new mF4(start, end, provider.GC9iFb(index));
	}

	internal sealed override BC1 GC9iFO()
	{
		GC9 provider = U().hC9iFd();
		if (!T())
		{
			return provider.GC9iFu(VCXiFd(), VCXiFv());
		}
		return new OF4(VCXiFd(), VCXiFv(), provider.GC9iFO());
	}

	internal sealed override BC1 GC9iFu(int start, int end)
	{
		GC9 provider = U().hC9iFd();
		if (!T())
		{
			return provider.GC9iFu(start, end);
		}
		return new OF4(start, end, provider.GC9iFO());
	}

	internal override NCX UCXiFA(GC9 provider)
	{
		// The provider must be a WC9, or this cast throws.
		return new kCX((WC9)provider);
	}

	internal override UCX UCXiFp(int start, int end)
	{
		return new RangeFormatLayer(this.d, start, end, t);
	}
}
