/// <summary>
/// Its repeat step calls awje.ReadShort once for each of the awjg().dxdt() entries, keeping none of
/// the values.
/// </summary>
internal sealed class EndOfStripeSegment : Prober
{
	public EndOfStripeSegment(SegmentStreamReader reader)
		: base(reader)
	{
	}

	public override void ExecuteRepeats()
	{
		for (int context = 0; context < awjg().dxdt(); context++)
		{
			awje.ReadShort();
		}
	}
}
