using ZenbeMex.Fields;
using ZenbeMex.Lists;

/// <summary>
/// Most emitter callbacks are ignored. Only element, collection and value events, type entry and
/// exit, and the start and end notifications reach the graph builder or the listener.
/// </summary>
internal sealed class ParserCallbackHandler : IOperationEmitter, vfu
{
    private readonly cec listener;

    private readonly CommandRequest request;

    private readonly GraphBuilder graphBuilder;

    private readonly qcx sink;

    private bool isTracking;

    private bool isInsideType;

    internal ParserCallbackHandler(cec listener, CommandRequest request, qcx sink)
    {
        this.listener = listener;
        this.request = request;
        graphBuilder = new GraphBuilder(request);
        this.sink = sink;
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, string name, CallNode call, ArgumentList arguments, bool flag)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, bool flag)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, LiteralNode literal)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, bool first, bool second, bool third, bool fourth)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, IBindingDetails other)
    {
    }

    /// <summary>
    /// Sets the flag reported by emud; emua() with no arguments clears it.
    /// </summary>
    void IOperationEmitter.emua(DualValueHolder holder, TypeNode typeNode, string name, int index, bool flag)
    {
        isInsideType = true;
    }

    void IOperationEmitter.emua(IBindingDetails details, int index)
    {
    }

    void IOperationEmitter.emua(int index, IBindingDetails details, int count)
    {
    }

    void IOperationEmitter.emua(int index, IBindingDetails details)
    {
    }

    void IOperationEmitter.emub(int index, IBindingDetails details)
    {
    }

    void IOperationEmitter.emuc(int index, IBindingDetails details)
    {
    }

    void IOperationEmitter.emud(int index, IBindingDetails details)
    {
    }

    void IOperationEmitter.emua(int index, bool first, bool second, bool third)
    {
    }

    void IOperationEmitter.emue(int index, IBindingDetails details)
    {
    }

    void IOperationEmitter.emua()
    {
        isInsideType = false;
    }

    void IOperationEmitter.emua(DualValueHolder holder)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, ConstantNode constant)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, MemberRef member, IBindingDetails details)
    {
    }

    void IOperationEmitter.emub(DualValueHolder holder)
    {
    }

    void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details)
    {
    }

    void IOperationEmitter.emub(DualValueHolder holder, IBindingDetails details, IBindingDetails other)
    {
    }

    void IOperationEmitter.emua(object target, TypeNode typeNode, bool enabled, bool flag, string name)
    {
        HandleFlag(ScopeKind.Element, enabled, target);
    }

    void IOperationEmitter.emua(object target, bool flag, string name)
    {
        HandleScope(ScopeKind.Element, target);
    }

    void IOperationEmitter.emua(object target, bool enabled, bool flag, string name)
    {
        HandleFlag(ScopeKind.Collection, enabled, target);
    }

    void IOperationEmitter.emub(object target, bool flag, string name)
    {
        HandleScope(ScopeKind.Collection, target);
    }

    /// <summary>
    /// Always sends Unset, whatever the details hold.
    /// </summary>
    void IOperationEmitter.emua(object target, IBindingDetails details, bool flag, string name)
    {
        HandleFlag(ScopeKind.Value, FontFlagValue.Unset, target);
    }

    void IOperationEmitter.emub(object target, bool enabled, bool flag, string name)
    {
        HandleScope(ScopeKind.Value, target);
    }

    void IOperationEmitter.emub(object target, IBindingDetails details, bool flag, string name)
    {
    }

    void IOperationEmitter.emuc(object target, bool flag, string name)
    {
    }

    void IOperationEmitter.emuc(object target, IBindingDetails details, bool flag, string name)
    {
    }

    void IOperationEmitter.emud(object target, bool flag, string name)
    {
    }

    void IOperationEmitter.emud(object target, IBindingDetails details, bool flag, string name)
    {
    }

    void IOperationEmitter.emue(object target, bool flag, string name)
    {
    }

    /// <summary>
    /// Pushes the current value before registering this handler with the listener. Only after
    /// isTracking is set do scope changes push new values and does Complete clear the listener.
    /// </summary>
    void IOperationEmitter.emub()
    {
        PushCurrentValue();

        listener.aowu(this);
        isTracking = true;
    }

    /// <summary>
    /// The graph is finished before Complete reads its cursor stack and anchor value.
    /// </summary>
    void vfu.enbu()
    {
        graphBuilder.Finish();
        Complete();
    }

    bool IOperationEmitter.emuc()
    {
        // Always throws NotSupportedException.
        throw new System.NotSupportedException();
    }

    bool IOperationEmitter.emud()
    {
        return isInsideType;
    }

    bool IOperationEmitter.emue()
    {
        return false;
    }

    private void HandleFlag(ScopeKind kind, bool enabled, object target)
    {
        HandleFlag(kind, enabled ? FontFlagValue.True : FontFlagValue.False, target);
    }

    private void HandleFlag(ScopeKind kind, FontFlagValue value, object target)
    {
        // target must be a BlendSegment, otherwise the cast throws InvalidCastException.
        graphBuilder.HandleEvent(kind, value, (BlendSegment)target);
    }

    private void HandleScope(ScopeKind kind, object target)
    {
        // The end index is read before the operation so that a change caused by it can be detected
        // and the new value pushed.
        RangeCursor nodeState = graphBuilder.GetCursorStack();
        int listLevelIndex = nodeState.GetEndIndex();
        graphBuilder.HandleOperation(kind, (BlendSegment)target);
        if (isTracking && listLevelIndex != nodeState.GetEndIndex())
        {
            PushCurrentValue();
        }

        if (graphBuilder.HasPendingWork())
        {
            Complete();
        }
    }

    private void PushCurrentValue()
    {
        RangeCursor nodeState = graphBuilder.GetCursorStack();
        // An end index of -1 sends the stored value as is; otherwise request.cisu combines it with
        // the index.
        object value = nodeState.GetEndIndex() != -1 ? request.cisu(nodeState.GetStoredValue(), nodeState.GetEndIndex()) : nodeState.GetStoredValue();
        listener.aowv(value);
    }

    private void Complete()
    {
        // The listener gets a null value and then a null registration, undoing emub, before the
        // sink receives the result.
        if (isTracking)
        {
            listener.aowv(null);
            listener.aowu(null);
        }

        sink.dofk(graphBuilder.GetCursorStack(), graphBuilder.GetAnchorValue());
    }
}
