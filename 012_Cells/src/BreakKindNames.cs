/// <summary>
/// Names a break-kind byte: 1 is mandatory, 2 allowed, any other value prohibited; DescribeKind
/// appends the number in parentheses.
/// </summary>
internal abstract class BreakKindNames
{
	public static string DescribeKind(byte kind)
	{
		return KindName(kind) + " (" + kind + ")";
	}

	public static string KindName(byte kind)
	{
		if (kind == 1)
		{
			return "BreakOpportunity.Mandatory";
		}
		if (kind == 2)
		{
			return "BreakOpportunity.Allowed";
		}
		return "BreakOpportunity.Prohibited";
	}
}
