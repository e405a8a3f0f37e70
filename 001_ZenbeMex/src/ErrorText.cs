/// <summary>
/// Maps numeric error codes to message strings from the string table.
/// </summary>
internal abstract class ErrorText
{
	protected ErrorText()
	{
	}

	public static string GetErrorText(int tp)
	{
		// Codes 0 to 5, 7 and 8 have their own entries, while 6 and every other value fall to the
		// default.
		return tp switch
		{
			0 => StringTable2.Lookup(-2077825191), 
			1 => StringTable2.Lookup(-2077825204), 
			2 => StringTable2.Lookup(-2077825161), 
			3 => StringTable2.Lookup(-2077825126), 
			4 => StringTable2.Lookup(-2077825139), 
			5 => StringTable2.Lookup(-2077825099), 
			7 => StringTable2.Lookup(-2077825059), 
			8 => StringTable2.Lookup(-2077825088), 
			_ => StringTable2.Lookup(-2076496570), 
		};
	}

	public static string GetDetailedErrorText(int tp)
	{
		// The detailed form puts the numeric code between two fixed table strings.
		return GetErrorText(tp) + StringTable2.Lookup(-2076844192) + tp.ToString() + StringTable2.Lookup(-2076844136);
	}
}
