/// <summary>
/// Only passes one fixed string-table entry to the kzc base constructor.
/// </summary>
internal sealed class DefaultSubclass : kzc
{
	internal DefaultSubclass()
		: base(StringTable.cgza(1247618751))
	{
	}
}
