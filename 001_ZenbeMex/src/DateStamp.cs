/*
 * Stores one date, which is DateTime.MinValue until SetDate is called.
 */
using System;

internal sealed class DateStamp : RecordInfo
{
	private DateTime date = DateTime.MinValue;

	public DateStamp()
	{
	}

	internal DateTime GetDate()
	{
		return date;
	}

	internal void SetDate(DateTime value)
	{
		date = value;
	}
}
