namespace Aspose.Cells.GridDesktop;

using System;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

/// <summary>
/// <para>Event data for events that concern a single cell. </para>
/// </summary>
public class CellEventArgs : EventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GridCell cell;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Object argument;

    /// <summary>
    /// Neither value is checked, so Cell and Argument return exactly what the raiser passed, null
    /// included.
    /// </summary>
    internal CellEventArgs(Object arg, GridCell cell)
    {
        this.argument = arg;
        this.cell = cell;
    }

    /// <summary>
    /// <para>Gets the cell the event concerns. </para>
    /// </summary>
    public GridCell Cell
    {
        get
        {
            return cell;
        }
    }

    /// <summary>
    /// <para>Gets the argument passed with the event. </para>
    /// </summary>
    public Object Argument
    {
        get
        {
            return argument;
        }
    }
}
