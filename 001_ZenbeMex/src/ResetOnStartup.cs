/// <summary>
/// Applying defaults sets ResetKeys.Value as the default for ResetKeys.Target.
/// </summary>
internal sealed class ResetOnStartup : ResetBase
{
	public ResetOnStartup(SettingsScope scope)
		: base(scope)
	{
	}

	public override void ApplyDefaults()
	{
		SetDefault(ResetKeys.Target, ResetKeys.Value);
	}
}
