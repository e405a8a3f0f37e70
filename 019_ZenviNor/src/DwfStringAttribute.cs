/*
 * Holds a name/value pair of DWF strings. ReadContent fills both from a WHIP stream after the base
 * read, then marks the object materialized.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using System;
using System.Data;

internal sealed class DwfStringAttribute : DwfWhipAttribute
{
	private DwfString name;

	private DwfString value;

	public DwfString GetName()
	{
		return name;
	}

	private void SetName(DwfString newName)
	{
		name = newName;
	}

	public DwfString GetValue()
	{
		return value;
	}

	private void SetValue(DwfString newValue)
	{
		value = newValue;
	}

	internal override void ReadContent(WhipReader reader, IWhipDataReader data)
	{
		base.ReadContent(reader, data);
		// Only an extended-ASCII token is accepted. Any other kind throws before either string is
		// read.
		if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
		{
			throw new Exception(ResourceStrings2.GetString(-923369019));
		}
		data.__n6e14171c4b5acfc8dfed2aee();
		// The name is read before the value, so swapping these steps would swap the two strings.
		SetName(new DwfString());
		GetName().fuyu(data);
		data.__n6e14171c4b5acfc8dfed2aee();
		SetValue(new DwfString());
		GetValue().fuyu(data);
		reader.WriteTo(data);
		base.IsMaterialized = true;
	}
}
