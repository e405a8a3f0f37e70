/*
 * Exposes a list of page numbers as an array; Pages returns a new copy on each read, so callers
 * cannot change the list through it.
 */
using GalnoRas.Merger.Domain.Options;
using System.Collections.Generic;
using System.Diagnostics;

#nullable disable
internal sealed class PageSelection : IPager
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly List<int> pages = new List<int>();

  public int[] Pages => this.pages.ToArray();
}
