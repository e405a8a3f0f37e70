/// <summary>
/// Writes an int array to a stream by creating a query from the handler, passing it the values
/// through uum, and then calling the storage's bxav.
/// </summary>
internal sealed class IntArrayWriter : ImageExporterBase
{
    private readonly OutlookViewHandler handler;

    private OutlookViewHandler GetHandler()
    {
        return handler;
    }
    protected internal override void Write(int[] values, System.IO.Stream output)
    {
        var options = GetHandler().CreateQuery();
        options.uum(values);
        GetHandler().GetStorage().bxav(output, options);
    }
}
