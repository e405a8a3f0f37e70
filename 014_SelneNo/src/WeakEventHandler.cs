/*
 * Wraps an event handler so the subscriber is held only weakly: the method is kept, and the target
 * is fetched again on each Invoke. Once the target has been collected, Invoke calls the collected
 * callback instead, so the owner can drop this wrapper. IsSameHandler lets the owner find the
 * matching wrapper when a handler unsubscribes.
 */
using System;
using System.Reflection;

[System.Diagnostics.DebuggerNonUserCode]
internal sealed class WeakEventHandler<T0> where T0 : EventArgs
{
    private readonly Action<WeakEventHandler<T0>> onCollected;
    private readonly WeakReference targetReference;
    private readonly MethodInfo method;

    public WeakEventHandler(EventHandler<T0> handler, Action<WeakEventHandler<T0>> collectedCallback)
    {
        this.onCollected = collectedCallback;
        this.method = handler.Method;
        // Passing true makes the weak reference keep tracking the target through finalization.
        this.targetReference = new WeakReference(handler.Target, true);
    }

    public bool IsSameHandler(Delegate handler)
    {
        if (handler == null)
        {
            return false;
        }

        if (handler.Method == this.method)
        {
            return handler.Target == this.targetReference.Target;
        }

        return false;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    public void Invoke(object sender, T0 args)
    {
        object target = this.targetReference.Target;
        // Static methods have no target, so they are still invoked when Target is null.
        if (target != null || this.method.IsStatic)
        {
            // Because throwOnBindFailure is true, a method that does not fit DualHandler<object,
            // T0> throws here instead of returning null.
            var @delegate = (DualHandler<object, T0>)Delegate.CreateDelegate(typeof(DualHandler<object, T0>), target, this.method, true);
            if (@delegate != null)
            {
                @delegate(sender, args);
                return;
            }
        }
        else if (this.onCollected != null)
        {
            this.onCollected(this);
        }
    }
}
