/*
 * Exception carrying an index, the formula cell involved and a name as fields for the catcher to
 * read. The base Exception gets no message.
 */
using System;

#pragma warning disable 1591

internal sealed class CircularReferenceException:Exception
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal readonly int index;
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal readonly FormulaCell2 cell;
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal readonly string name;

	internal CircularReferenceException(int index, FormulaCell2 cell, string name)
	{
		this.index = index;
		this.cell = cell;
		this.name = name;
	}
}
