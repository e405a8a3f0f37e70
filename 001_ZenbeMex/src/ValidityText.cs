/// <summary>
/// Labels a short value: 0 and 1 get their own table strings and any other value gets a shared one,
/// in line with IsValidValue, which accepts only 0 and 1. GetLabelWithValue places the number
/// between two more strings.
/// </summary>
internal abstract class ValidityText
{
	public static string GetLabel(short value)
	{
		return value switch
		{
			0 => StringTable.Get(1246214190), 
			1 => StringTable.Get(1246214155), 
			_ => StringTable.Get(1247414067), 
		};
	}

	public static string GetLabelWithValue(short value)
	{
		return GetLabel(value) + StringTable.Get(1247083904) + value + StringTable.Get(1247083896);
	}

	public static bool IsValidValue(short value)
	{
		if (value >= 0)
		{
			return value <= 1;
		}
		return false;
	}

	protected ValidityText()
	{
	}
}
