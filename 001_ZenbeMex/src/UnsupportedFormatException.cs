/// <summary>
/// Carries a constant message from StringTable, passed to the base constructor.
/// </summary>
internal sealed class UnsupportedFormatException : ModuleTableBase
{
	internal UnsupportedFormatException()
		: base(StringTable.Get(1247620716))
	{
	}
}
