/*
 * Event handler wrapper that keeps the handler's method but only a weak reference to its target,
 * so subscribing does not keep the target alive. Each HandleEvent call rebuilds a delegate and
 * invokes it. Once an instance target has been collected, it calls onTargetCollected with itself
 * instead.
 */
using System.Diagnostics;
using System.Reflection;

[DebuggerNonUserCode]
internal sealed class WeakEventHandler<TEventArgs> where TEventArgs : System.EventArgs
{
    #region Fields

    private readonly System.Action<WeakEventHandler<TEventArgs>> onTargetCollected;

    private readonly System.WeakReference targetReference;

    private readonly MethodInfo method;

    #endregion

    #region Constructors

    public WeakEventHandler(System.EventHandler<TEventArgs> handler, System.Action<WeakEventHandler<TEventArgs>> targetCollected)
    {
        onTargetCollected = targetCollected;
        method = handler.Method;
        // trackResurrection true keeps the target reachable through finalization.
        targetReference = new System.WeakReference(handler.Target, true);
    }

    #endregion

    #region Methods

    public bool Matches(System.Delegate handler)
    {
        if (handler == null)
        {
            return false;
        }

        // Matches when the method is the same and the target is the same live object; for a static
        // method both targets are null.
        return handler.Method == method && handler.Target == targetReference.Target;
    }

    [DebuggerNonUserCode]
    public void HandleEvent(System.Object sender, TEventArgs e)
    {
        object target = targetReference.Target;
        if (target != null || method.IsStatic)
        {
            PairCallback<System.Object, TEventArgs> callback = (PairCallback<System.Object, TEventArgs>)System.Delegate.CreateDelegate(typeof(PairCallback<System.Object, TEventArgs>), target, method, true);
            if (callback != null)
            {
                callback(sender, e);
                return;
            }
        }
        else if (onTargetCollected != null)
        {
            onTargetCollected(this);
        }
    }

    #endregion
}
