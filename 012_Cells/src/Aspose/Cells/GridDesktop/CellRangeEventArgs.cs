namespace Aspose.Cells.GridDesktop;

using System;
using System.Diagnostics;

/// <summary>
/// <para>Event data for events that concern a cell range. </para>
/// </summary>
public class CellRangeEventArgs : EventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellRange cellRange;

    /// <summary>
    /// <para>Class constructor. </para>
    /// </summary>
    /// <param name="region">The range the event concerns.</param>
    internal CellRangeEventArgs(CellRange region)
    {
        // Keeps the same instance, so later changes to that range show through CellRange. The
        // setters pass the live range, not the cedh copy.
        this.cellRange = region;
    }

    public CellRange CellRange
    {
        get
        {
            return cellRange;
        }
    }
}
