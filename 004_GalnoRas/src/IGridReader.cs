/*
 * Disposable reader that turns string lines into a jagged CodePointRun array using settings, a
 * layout and column info.
 */
using System;

internal interface IGridReader : IDisposable
{
    CodePointRun[][] ReadGrid(string[] lines, GridReadSettings settings, GridLayout layout, GridColumnInfo[] columns);
}
