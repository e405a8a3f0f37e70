/// <summary>
/// A format descriptor whose only setup is passing its base one fixed name from the string table.
/// </summary>
internal sealed class DefaultLabel2 : FormatDescriptorBase
{
	internal DefaultLabel2() : base(StringTable2.Lookup(-2076438940))
	{
	}
}
