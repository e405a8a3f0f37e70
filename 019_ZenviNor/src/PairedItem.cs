/// <summary>
/// Pairs a CurvePoints with a clone of it, kept as secondary and primary.
/// </summary>
internal sealed class PairedItem
{
	private CurvePoints primary;
	private CurvePoints secondary;
	public PairedItem(CurvePoints points)
	{
		secondary = points;
		primary = (CurvePoints)secondary.Clone();
	}
	public PairedItem(PairedItem other)
	{
		secondary = (CurvePoints)other.secondary.Clone();
		primary = (CurvePoints)other.primary.Clone();
	}
	public CurvePoints GetPrimary()
	{
		return primary;
	}
	public CurvePoints GetSecondary()
	{
		return secondary;
	}
	public object Clone()
	{
		// The copy constructor clones both members, but this method rebuilds primary from a clone
		// of secondary, so changes made to primary are not carried into the result.
		return new PairedItem((CurvePoints)secondary.Clone());
	}
}
