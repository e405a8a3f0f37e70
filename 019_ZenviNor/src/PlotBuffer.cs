/*
 * Collects PLT plot objects only while suspended. Suspend clears the list and starts collection,
 * Resume stops it, and Add ignores null values.
 */
using ZenviNor.FileFormats.Plt.PltParsers;
using System.Collections.Generic;

#nullable disable

internal sealed class PlotBuffer
{
  private bool suspended;
  private List<PltParser.PltPlotItems.PltPlotObject> objects = new List<PltParser.PltPlotItems.PltPlotObject>();

  internal PlotBuffer() => this.SetSuspended(false);

  /// <summary>
  /// Copies the flag and the object references into a new list of its own.
  /// </summary>
  internal PlotBuffer(PlotBuffer source)
  {
    this.SetSuspended(source.IsSuspended());
    this.objects.AddRange(source.GetObjects());
  }

  internal bool IsSuspended() => this.suspended;

  private void SetSuspended(bool value) => this.suspended = value;

  internal int Count() => this.objects.Count;

  internal IEnumerable<PltParser.PltPlotItems.PltPlotObject> GetObjects()
  {
    // Returns a snapshot array, so later calls to Add or Suspend do not change what the caller
    // holds.
    return this.objects.ToArray();
  }

  internal void Suspend()
  {
    this.objects.Clear();
    this.SetSuspended(true);
  }

  internal void Resume() => this.SetSuspended(false);

  internal void Add(PltParser.PltPlotItems.PltPlotObject value)
  {
    if (!this.IsSuspended() || value == null)
      return;
    this.objects.Add(value);
  }
}
