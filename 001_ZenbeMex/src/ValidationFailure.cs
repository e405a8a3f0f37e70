/// <summary>
/// Descriptor built from four fixed string-table entries, with no other behaviour.
/// </summary>
internal sealed class ValidationFailure : DescriptorBase
{
	internal ValidationFailure()
		: base(StringTable.cgza(1247620986), StringTable.cgza(1247620962), StringTable.cgza(1247620940), StringTable.cgza(1247621016))
	{
	}
}
