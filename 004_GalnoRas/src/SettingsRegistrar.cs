/// <summary>
/// The static constructor passes ProductInfo7's evaluation notice to ConfigStore; SetValue forwards
/// its arguments there.
/// </summary>
internal sealed class SettingsRegistrar : TypeCache<SettingsRegistrar>, IValueSetter
{
	static SettingsRegistrar()
	{
		ConfigStore.Apply(ProductInfo7.Instance().GetEvaluationNotice());
	}

	public void SetValue(object value, bool flag)
	{
		ConfigStore.Apply(value, flag);
	}
}
