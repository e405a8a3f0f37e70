/// <summary>
/// Static pairs of a numeric code and a label read from StringTable by identifier, covering codes 0
/// through 6, where codes 3 and 6 each have two pairs with different labels. The fields are public
/// and not read-only, so any code can replace a pair.
/// </summary>
internal sealed class ErrorCodes2
{
	public static CodeLabelPair StatusZero = new CodeLabelPair(0u, StringTable.GetString(1523054940));

	public static CodeLabelPair StatusOne = new CodeLabelPair(1u, StringTable.GetString(1523055061));

	public static CodeLabelPair StatusTwo = new CodeLabelPair(2u, StringTable.GetString(1523055037));

	public static CodeLabelPair StatusThree = new CodeLabelPair(3u, StringTable.GetString(1523054992));

	public static CodeLabelPair StatusThreeAlt = new CodeLabelPair(3u, StringTable.GetString(1523054707));

	public static CodeLabelPair StatusFour = new CodeLabelPair(4u, StringTable.GetString(1523054676));

	public static CodeLabelPair StatusFive = new CodeLabelPair(5u, StringTable.GetString(1523054838));

	public static CodeLabelPair StatusSix = new CodeLabelPair(6u, StringTable.GetString(1523054798));

	public static CodeLabelPair StatusSixAlt = new CodeLabelPair(6u, StringTable.GetString(1523055475));
}
