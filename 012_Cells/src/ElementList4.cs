/*
 * Keeps items in a CollectionBase list, with title and subtitle strings hidden from the debugger.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ElementList4 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Subtitle;

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ElementList4 this[int index]
	{
		get
		{
			return (ElementList4)base.InnerList[index];
		}
	}

	/// <summary>
	/// Returns the new item's position, so the first append returns 0.
	/// </summary>
	public int AppendItem(dhr item)
	{
		base.InnerList.Add(item);
		return base.InnerList.Count - 1;
	}
}
