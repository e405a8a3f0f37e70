/*
 * Pairs a DateTime with an optional integer stored as the second item of an EffectGroup.
 * GetTimestamp parses the first item, HasValue reports whether the second item is present, and
 * GetIndex returns the second item's number or throws InvalidOperationException when it is absent.
 */
using System;

internal sealed class TimestampValue : Comparable
{
	public TimestampValue(EffectGroup oaDate)
	{
		this.inner = oaDate;
	}

	public TimestampValue(DateTime datetime, int dateTimeFlags)
	{
		this.inner = new EffectGroup(new IsoDateTimeValue(datetime), new StatusLabel(dateTimeFlags));
	}

	public DateTime GetTimestamp()
	{
		return this.inner.GetPrimaryItem().ParseValue();
	}

	public bool HasValue()
	{
		return this.inner.GetSecondaryItem() != null;
	}

	public int GetIndex()
	{
		if (this.inner.GetSecondaryItem() == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188354276));
		}
		return this.inner.GetSecondaryItem().arhk();
	}

	internal readonly EffectGroup inner;
}
