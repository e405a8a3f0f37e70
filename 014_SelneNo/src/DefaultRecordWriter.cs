/// <summary>
/// Adds nothing to PropertyEntity; its constructor passes context, bundle and flag straight to the
/// base.
/// </summary>
internal sealed class DefaultRecordWriter : PropertyEntity
{
	public DefaultRecordWriter(CommandContext context, ConfigBundle bundle, bool flag = false)
		: base(context, bundle, flag)
	{
	}
}
