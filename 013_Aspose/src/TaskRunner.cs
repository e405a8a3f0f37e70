/*
 * Builds a RowCalculator from the context, spec, four integers and table, stores it in actw, and
 * calls alzf on it before the constructor returns.
 */
using System.Xml.Serialization;

internal sealed class TaskRunner : DataBase
{
    public TaskRunner(
        RenderContext context,
    ColorSpec spec,
    int first,
    int second,
    int third,
    int fourth,
    long[][] table) : base(
        context)
    {
        actw = new RowCalculator(
            context, spec, first, second, third, fourth, table);
        actw.alzf();
    }
}
