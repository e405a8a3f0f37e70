/*
 * Pairs a page index with a System.Drawing.Rectangle; both are fixed at construction and exposed
 * only through getters.
 */
using System.Runtime.CompilerServices;

internal sealed class PageBounds
{
	private readonly int pageIndex;

	private readonly global::System.Drawing.Rectangle bounds;

	public PageBounds(int pageIndex, global::System.Drawing.Rectangle bounds)
	{
		this.pageIndex = pageIndex;
		this.bounds = bounds;
	}

	public int GetPageIndex()
	{
		return this.pageIndex;
	}

	public global::System.Drawing.Rectangle GetBounds()
	{
		return this.bounds;
	}
}
