/*
 * Abstract size source: width and height are internal, while minimum width and height are visible
 * only to subclasses.
 */
using ZenviNor;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.AutoCad;

#nullable disable
internal abstract class MetricSource
{
  internal abstract int GetWidth();

  internal abstract int GetHeight();

  protected abstract int GetMinWidth();

  protected abstract int GetMinHeight();
}
