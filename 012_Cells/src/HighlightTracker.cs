/*
 * Collects line sample lists and image markers for one worksheet. CarryOverSegments pushes boxes
 * that span several lines down into each following line. Dispose drops both lists, so no other
 * method may be called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;

internal sealed class HighlightTracker : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellRange8 Session;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Worksheet3 Worksheet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsActive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsClosed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float[] Widths;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<SampleRecorder> Lines;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<ImagePart> Markers;

	internal HighlightTracker(Worksheet3 worksheet)
	{
		Worksheet = worksheet;
		Lines = new List<SampleRecorder>();
		Markers = new List<ImagePart>();
	}

	public void Dispose()
	{
		Lines = null;
		Markers = null;
	}

	internal void AddMarker(LabelLayout layout, CellRenderer2 renderer)
	{
		ImagePart item = new ImagePart(layout, renderer);
		Markers.Add(item);
	}

	internal void CarryOverSegments()
	{
		for (int i = 0; i < Lines.Count - 1; i++)
		{
			CellBox copy;
			SampleRecorder current = Lines[i];
			SampleRecorder next = Lines[i + 1];
			for (int j = 0; j < current.Samples.Count; j++)
			{
				CellBox box = current.Samples[j];
				if (box.Wrap <= 1)
				{
					continue;
				}
				copy = new CellBox(box);
				copy.FamilyInfo = box.FamilyInfo;
				copy.tcp = true;
				// The copy is marked with tcp set and its Weight raised by one. Its Wrap shrinks
				// by one so the chain ends.
				copy.Weight++;
				copy.Wrap = box.Wrap - 1;
				int index = FindInsertIndex(box, current.Samples, next.Samples);
				next.Samples.Insert(index, copy);
			}
		}
	}

	/// <summary>
	/// The box covers slots Align through Align + Trim - 1. The first target box starting after
	/// that span marks the insert point. The first one starting at or after Align, within the span,
	/// is removed so the copy takes its place. If neither is found, the copy goes at the end.
	/// </summary>
	private int FindInsertIndex(CellBox box, List<CellBox> source, List<CellBox> target)
	{
		int i = box.Align;
		int last = box.Align + box.Trim - 1;
		for (int j = 0; j < target.Count; j++)
		{
			CellBox other = target[j];
			if (other.Align > last)
			{
				return j;
			}
			if (i <= other.Align)
			{
				target.RemoveAt(j);
				return j;
			}
		}
		return target.Count;
	}
}
