/*
 * Collects one CellBox per renderer in call order, then turns their sizes into widths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SampleRecorder : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<CellBox> Samples;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Capacity;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Interval;
	internal SampleRecorder(int capacity, float interval)
	{
		this.Samples = new List<CellBox>();
		this.Capacity = capacity;
		this.Interval = interval;
	}

	public void Dispose()
	{
		this.Samples = null;
	}

	internal void AddSample(CellRenderer2 renderer)
	{
		CellBox box = new CellBox(renderer);
		this.Samples.Add(box);
	}

	/// <summary>
	/// Each width is the next sample's Size minus its own, and the last sample uses its Height.
	/// Sizes 0, 10, 25 with a last Height of 5 give widths 10, 15, 5. The indexer assignment
	/// compiles only if CellBox is a class, so these updates land in the stored samples.
	/// </summary>
	internal void ComputeDurations()
	{
		int count = this.Samples.Count;
		if (count <= 0)
		{
			return;
		}
		for (int i = 0; i < count - 1; i++)
		{
			CellBox box = this.Samples[i];
			box.Width = this.Samples[i + 1].Size - box.Size;
		}
		this.Samples[count - 1].Width = this.Samples[count - 1].Height;
	}
} // class SampleRecorder
