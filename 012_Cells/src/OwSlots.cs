/// <summary>
/// Three lazily created RateSample slots: each getter allocates its sample on the first call and
/// returns that same instance afterward, while the internal fields can still be read as null.
/// </summary>
internal sealed class OwSlots
{
	internal int slotCount = 3;

	internal RateSample primary;

	internal RateSample secondary;

	internal RateSample tertiary;

	internal RateSample GetPrimary()
	{
		if (primary == null)
		{
			primary = new RateSample();
		}
		return primary;
	}

	internal RateSample GetSecondary()
	{
		if (secondary == null)
		{
			secondary = new RateSample();
		}
		return secondary;
	}

	internal RateSample GetTertiary()
	{
		if (tertiary == null)
		{
			tertiary = new RateSample();
		}
		return tertiary;
	}
}
