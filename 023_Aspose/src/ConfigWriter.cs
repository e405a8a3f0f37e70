/// <summary>
/// Writes the value as the Config() of the context cast to ConfigurableItem.
/// </summary>
internal sealed class ConfigWriter : WriterBase
{
    protected override void WriteValue(ReadContext context, ValueSink sink)
    {
        ConfigurableItem item = (ConfigurableItem)(object)context;
        sink.d(item.Config());
    }
}
