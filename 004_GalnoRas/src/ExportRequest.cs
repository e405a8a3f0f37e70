/*
 * Holds three strings and a TimeSpan, set once in the constructor and only read afterwards;
 * nothing is validated, so null strings or a negative duration pass through unchanged.
 */
using System;

internal sealed class ExportRequest
{
	private readonly string primary;

	private readonly string secondary;

	private readonly string tertiary;

	private readonly TimeSpan duration;

	public ExportRequest(string primary, string secondary, string tertiary, TimeSpan duration)
	{
		this.primary = primary;
		this.secondary = secondary;
		this.tertiary = tertiary;
		this.duration = duration;
	}

	public string GetPrimary()
	{
		return primary;
	}

	public string GetSecondary()
	{
		return secondary;
	}

	public string GetTertiary()
	{
		return tertiary;
	}

	public TimeSpan GetDuration()
	{
		return duration;
	}
}
