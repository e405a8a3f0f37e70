/*
 * Groups report options with lists of FieldInstruction2, TableItem and ListTemplate2 items,
 * exposed through getter and setter methods.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Because this is a struct, a copy made by assignment or by returning it has its own fields, so
/// setters called on the copy leave the original unchanged. The lists themselves are still shared
/// references.
/// </summary>
internal struct ReportModel
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReportOptions options;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<FieldInstruction2> shapes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<TableItem> tables;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<ListTemplate2> notes;

    internal ReportOptions Options()
    {
        return options;
    }

    internal void Options(ReportOptions value)
    {
        options = value;
    }

    internal IList<FieldInstruction2> Shapes()
    {
        return shapes;
    }

    /// <summary>
    /// Every setter is named Notes, and the element type of the list passed picks which field is
    /// written. This overload sets shapes, and the TableItem overload sets tables.
    /// </summary>
    internal void Notes(IList<FieldInstruction2> value)
    {
        shapes = value;
    }

    internal IList<TableItem> Tables()
    {
        return tables;
    }

    internal void Notes(IList<TableItem> value)
    {
        tables = value;
    }

    internal IList<ListTemplate2> Notes()
    {
        return notes;
    }

    internal void Notes(IList<ListTemplate2> value)
    {
        notes = value;
    }
}
