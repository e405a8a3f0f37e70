/*
 * Turns a sequence of indices into rendered images of layout elements. Each MoveNext draws the
 * next index, looks up the element in the layout tracker and renders it with the same renderer and
 * rendering state. The result stays in Current until the next successful MoveNext or a Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

#nullable disable
internal sealed class SelectedItemEnumerator : IEnumerator<BlockData>, IDisposable, IEnumerator
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly IntEnumeratorBase indexEnumerator;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly NodeLayoutTracker layoutTracker;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly RenderingState renderingState;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly DocumentRenderer2 renderer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private BlockData current;

  public SelectedItemEnumerator(IntEnumeratorBase indices, NodeLayoutTracker tracker, RenderingState state)
  {
    ArgumentGuard.Require((object) indices, StringTable2.Lookup(-2076261788));
    ArgumentGuard.Require((object) tracker, StringTable2.Lookup(-2076261811));
    ArgumentGuard.Require((object) state, StringTable2.Lookup(-2076261776));
    this.indexEnumerator = indices;
    this.layoutTracker = tracker;
    this.renderingState = state;
    // One renderer is created per enumerator and reused for every element.
    this.renderer = new DocumentRenderer2();
  }

  public BlockData Current => this.current;

  object IEnumerator.Current => (object) this.Current;

  public void Dispose()
  {
    if (this.indexEnumerator == null)
      return;
    this.indexEnumerator.Dispose();
  }

  public bool MoveNext()
  {
    if (!this.indexEnumerator.MoveNext())
      return false;
    int current = this.indexEnumerator.Current;
    // An index outside 0 to count minus one ends the enumeration rather than being skipped, so
    // later valid indices are never reached.
    if (current < 0 || current >= this.layoutTracker.GetCount())
      return false;
    BalloonLayoutElement element = this.layoutTracker[current];
    // Rendering happens only here, when the enumerator advances, and not when Current is read.
    this.current = this.renderer.RenderToImage(element, this.renderingState);
    return true;
  }

  public void Reset()
  {
    this.indexEnumerator.Reset();
    // After Reset, Current is null until MoveNext succeeds again.
    this.current = (BlockData) null;
  }
}
