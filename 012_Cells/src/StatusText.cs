/// <summary>
/// Maps codes 1 and 2 to their own pooled messages and every other code to one fallback;
/// DescribeCode appends the number.
/// </summary>
internal abstract class StatusText
{
	public static string GetMessage(byte code)
	{
		if (code == 1)
			return StringPool.Lookup(-187956746);
		if (code == 2)
			return StringPool.Lookup(-188381904);
		return StringPool.Lookup(-187802123);
	}

	public static string DescribeCode(byte code)
	{
		return GetMessage(code) + StringPool.Lookup(-187749581) + code.ToString() + StringPool.Lookup(-187749573);
	}
}
