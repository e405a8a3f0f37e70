/*
 * Holds a label and a timestamp, both set by the constructor through the setters and replaceable
 * later without any checks.
 */
using System;

internal class DocumentNode2
{
	internal DocumentNode2(string field, DateTime dirtyAt)
	{
		SetLabel(field);
		SetTimestamp(dirtyAt);
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal DateTime GetTimestamp()
	{
		return timestamp;
	}

	internal void SetTimestamp(DateTime value)
	{
		timestamp = value;
	}

	private string label;
	private DateTime timestamp;
}
