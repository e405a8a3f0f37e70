/// <summary>
/// Create picks a handler from the first field's grouping: a layout handler when Layout is set, the
/// default handler when filter mode is 0, otherwise TimeWindow; the base kind is None.
/// </summary>
internal class RequestHandlerFactory
{
    public virtual KindCode2 GetKind()
    {
        return KindCode2.None;
    }
    internal static RequestHandlerFactory Create(PivotField[] fields)
    {
        ReportSettings settings = fields[0].Grouping;
        if (settings.Layout != null)
        {
            return new LayoutRequestHandler(fields);
        }
        if ((int)settings.Filter.GetMode() == 0)
        {
            return new DefaultRequestHandler(fields);
        }
        return new TimeWindow(fields);
    }
}
