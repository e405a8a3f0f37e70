/// <summary>
/// Supplies fixed choices for writing an application proxy entity: the class id is set to 500, and
/// the drawing format, extra data and custom data steps write nothing.
/// </summary>
internal sealed class ApplicationEntityDefaults : ProxyEntityHandler
{
    protected override void WriteEntityClassId()
    {
        this.proxyEntity.ApplicationEntityClassId = 500;

        return;
    }

    protected override void WriteDrawingFormat()
    {
        return;
    }

    protected override void WriteExtraData()
    {
        return;
    }

    protected override void WriteCustomDataFormat()
    {
    }
}
