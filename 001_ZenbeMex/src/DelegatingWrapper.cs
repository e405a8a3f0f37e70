/*
 * Overrides CreateDelegate so each call returns a delegate bound to its own ClosureState. That
 * state carries the conversion context, this wrapper and a state value that starts at 0.
 */
using System;
using System.Diagnostics;
using System.Threading;
#nullable disable

internal sealed partial class DelegatingWrapper : jfr
{
  private readonly IContainerSource containerSource;

  public DelegatingWrapper(IContainerSource source) : base(source) => this.containerSource = source;

  public override Func<NodeData, object> CreateDelegate(ConversionContext2 context)
  {
    // A fresh ClosureState per call keeps delegates from separate calls from sharing context or
    // state.
    DelegatingWrapper.ClosureState state = new DelegatingWrapper.ClosureState();
    state.context = context;
    state.owner = this;
    state.state = 0;
    return new Func<NodeData, object>(state.fari);
  }

  /// <summary>
  /// Exposes the base CreateDelegate, which the override otherwise hides, to the nested
  /// ClosureState.
  /// </summary>
  [DebuggerHidden]
  private Func<NodeData, object> BaseCreateDelegate(ConversionContext2 context) => base.CreateDelegate(context);

  private sealed partial class ClosureState
  {
    public ConversionContext2 context;
    public int state;
    public DelegatingWrapper owner;
    public WaitCallback callback;
  }
}
