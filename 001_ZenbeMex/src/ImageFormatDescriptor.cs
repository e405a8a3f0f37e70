/// <summary>
/// Sets up a FilteredSelector with a looked-up name, a false flag, cjcu as the default kind and
/// four allowed value kinds.
/// </summary>
internal sealed class ImageFormatDescriptor : FilteredSelector
{
	internal ImageFormatDescriptor()
		: base(StringTable2.Lookup(-2076790354), false, ValueKind3.cjcu, ArrayHelper3.ejlc(new ValueKind3[]
		{
			ValueKind3.cjcu,
			ValueKind3.cjeo,
			ValueKind3.cjep,
			ValueKind3.cjgr
		}))
	{
	}
}
