/*
 * Each CompileExpression call returns the dbjq delegate of a new BindingClosure that holds the
 * source, this binder and a state starting at 0, so the returned delegates never share closure
 * state. CompileBaseExpression is private, so only this class and its nested closure can reach the
 * inherited compiler through it.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal sealed partial class DelegateBinder : EvaluatorBase
{
    private readonly BindingSource source;

    public DelegateBinder(BindingSource d)
        : base(d)
    {
        source = d;
    }

    public override Func<ArgumentContext, object> CompileExpression(BindingSource2 d)
    {
        BindingClosure closure = new();
        closure.source = d;
        closure.owner = this;
        closure.state = 0;
        return closure.dbjq;
    }

    [DebuggerHidden]
    private Func<ArgumentContext, object> CompileBaseExpression(BindingSource2 d)
    {
        return base.CompileExpression(d);
    }

    private sealed partial class BindingClosure
    {
        public BindingSource2 source;

        public int state;

        public DelegateBinder owner;

        public WaitCallback callback;
    }
}
