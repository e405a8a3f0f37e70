/// <summary>
/// Chooses the source and the builder for a shape: when UsesAlternateSource holds, the alternate
/// object from U4() is preferred, with a ChartEx fallback or an empty Y0 otherwise.
/// </summary>
internal sealed class rCS : RALNONO
{
	internal rCS(ZenbeMex.Drawing.ShapeBase shape)
		: base(shape)
	{
	}

	internal override WA ACSiFn()
	{
		if (UsesAlternateSource() && base.m().U4() != null)
		{
			return new WA(base.m().U4());
		}
		return new WA(base.m());
	}

	internal override Y0 ACSiFb(WA source)
	{
		if (UsesAlternateSource())
		{
			if (base.m().U4() != null)
			{
				return qA.B(source);
			}
			if (base.m().jm().D1iFY() == EU4.ChartEx)
			{
				return NR.n(source);
			}
			return new Y0(null);
		}
		return NR.n(source);
	}

	private bool UsesAlternateSource()
	{
		return GC2.v(base.m(), base.m().jm().D1iFY() == EU4.ContentPart && ((LU4)base.m().jm()).B().Y() == YFP.O(-745964142));
	}
}
