/// <summary>
/// A fill provider whose kind is always Automatic; copying carries no state.
/// </summary>
internal sealed class DefaultMarker : IFillProvider
{
	internal override FillKind2 Kind
	{
		get
		{
			return FillKind2.Automatic;
		}
	}

	internal override void CopyFrom(IFillProvider source, CopyContext context)
	{
	}
}
