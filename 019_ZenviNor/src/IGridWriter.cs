/*
 * Indexed geometry that also takes source bounds, then destination offsets with a color index.
 */
using ZenviNor;

#nullable disable
internal interface IGridWriter : IIndexedGeometry
{
  void SetBounds(int xsrcold, int ysrcold, int xsrcadjust, int ysrcadjust);

  void SetOffset(int xdstadjust, int ydstadjust, int srccolorindex);
}
