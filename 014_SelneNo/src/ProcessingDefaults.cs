/// <summary>
/// Static constants: three string-table labels, the second and third from the same entry, plus the
/// counts 26 and 10.
/// </summary>
[Label]
internal sealed class ProcessingDefaults {
	
	public static readonly string FirstLabel = StringTable.GetString(1523015174);
	
	public static readonly string SecondLabel = StringTable.GetString(1523015396);
	
	public static readonly string ThirdLabel = StringTable.GetString(1523015396);
	
	public static readonly int AlphabetSize = 26;
	
	public static readonly int DigitCount = 10;
	
	private ProcessingDefaults() {
	}
}
