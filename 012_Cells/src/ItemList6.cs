/*
 * Holds LayoutRun objects added through CreateStyle and returns them by position as ITextStyle or
 * as LayoutRun; ReleaseAll calls zgw on every stored run.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class ItemList6 : CollectionBase, ITextStyleCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ITextStyle this[int index]
	{
		get
		{
			// An index at or beyond Count returns null instead of throwing, but a negative index
			// still reaches the inner list and throws.
			if (index >= base.InnerList.Count)
			{
				return null;
			}
			return (ITextStyle)base.InnerList[index];
		}
	}

	internal LayoutRun ElementAt(int index)
	{
		if (index >= base.InnerList.Count)
		{
			return null;
		}
		return (LayoutRun)base.InnerList[index];
	}

	public ITextStyle CreateStyle(string name, Font font, Color color, IFlagSet flags, RangeMode mode, double size)
	{
		LayoutRun run = new LayoutRun(name, font, color, flags, mode, size);
		base.InnerList.Add(run);
		return run;
	}

	internal void ReleaseAll()
	{
		foreach (LayoutRun run in base.InnerList)
		{
			run.zgw();
		}
	}
}
