/*
 * Wraps a DateTime as a cell value that reports the DateTime kind and returns the date boxed or as
 * invariant text. It copies the date from another value through GetDateTime, and compares equal
 * only when the base check passes and both dates match.
 */
using System;
using System.Globalization;

internal sealed class DateValue : CellValue5
{
	internal DateTime Value;

	internal DateValue(DateTime value)
	{
		this.Value = value;
	}

	internal override Object lqu()
	{
		return this.Value;
	}

	internal override String lqv()
	{
		// Invariant culture with a 24-hour "HH" clock, so the text needs no AM/PM marker.
		return this.Value.ToString("d/M/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
	}

	internal override ValueKind6 lqw()
	{
		return ValueKind6.DateTime;
	}

	internal override DateTime GetDateTime()
	{
		return this.Value;
	}

	internal override void vvv(CellValue5 other)
	{
		base.vvv(other);
		this.Value = other.GetDateTime();
	}

	internal override bool lqw(CellValue5 other)
	{
		if (base.lqw(other))
		{
			return this.Value == other.GetDateTime();
		}
		return false;
	}
}
