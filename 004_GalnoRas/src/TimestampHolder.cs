/*
 * Wraps one immutable DateTime and renders it with the default DateTime.ToString formatting.
 */
using System;

internal sealed class TimestampHolder
{
	private readonly DateTime timestamp;

	public TimestampHolder(DateTime value)
	{
		timestamp = value;
	}

	public DateTime GetTimestamp()
	{
		return timestamp;
	}

	public override string ToString()
	{
		return timestamp.ToString();
	}
}
