/// <summary>
/// PSD layer-info record holding one boolean in the base-class field dqdc, which defaults to false,
/// and reporting type code 1768842872.
/// </summary>
[Configuration(FormatKind.Psd)]
[Label]
internal sealed class PsdFlagLayerInfo : FlagRecordBase
{
	public PsdFlagLayerInfo(bool value) : base(value)
	{
	}

	[DefaultConstructor]
	public PsdFlagLayerInfo()
		: this(false)
	{
	}

	public PsdFlagLayerInfo(byte[] data) : base(data)
	{
	}

	public bool GetFlagValue()
	{
		return dqdc;
	}

	public void SetFlagValue(bool value)
	{
		dqdc = value;
	}

	public override int ObjectTypeCode()
	{
		return 1768842872;
	}
}
