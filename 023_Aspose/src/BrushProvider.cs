/*
 * Abstract base for objects that create, clone and dispose brushes.
 */
using System;

internal abstract class BrushProvider : ICloneable, IDisposable
{
	public abstract System.Drawing.Brush CreateBrush();
	public abstract object Clone();
	public abstract void Dispose();
	protected BrushProvider()
	{
	}
}
