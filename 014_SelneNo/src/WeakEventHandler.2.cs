/*
 * Lets an event subscription avoid holding its subscriber strongly. It keeps the handler's method
 * and a weak reference to its target. HandleEvent rebuilds a delegate on each event while the
 * target lives, or when the method is static. Once an instance target has been collected, it calls
 * the supplied unsubscribe callback with itself.
 */
using System;
using System.Diagnostics;

[DebuggerNonUserCode]
sealed class WeakEventHandler<T0> where T0 : EventArgs
{
    private readonly Action<WeakEventHandler<T0>> unsubscribeHandlerWrapper;
    private readonly WeakReference reference;
    private readonly System.Reflection.MethodInfo method;
    
    public WeakEventHandler(EventHandler<T0> handler, Action<WeakEventHandler<T0>> unsubscribeHandlerWrapper)
    {
        this.unsubscribeHandlerWrapper = unsubscribeHandlerWrapper;
        method = handler.Method;
        // The true argument tracks the target through finalization. A static handler has a null
        // target, so Target stays null and HandleEvent relies on IsStatic.
        reference = new WeakReference(handler.Target, true);
    }
    
    public bool Matches(Delegate d)
    {
        if (d == null)
        {
            return false;
        }

        // Compares the method and the target by reference. After collection only a delegate with a
        // null target can match.
        return d.Method == this.method && d.Target == reference.Target;
    }

    [DebuggerNonUserCode]
    public void HandleEvent(object sender, T0 e)
    {
        var target = reference.Target;
        if (target != null || this.method.IsStatic)
        {
            // The final true makes CreateDelegate throw on a binding failure instead of returning
            // null.
            var callback = (PairAction<object, T0>)Delegate.CreateDelegate(typeof(PairAction<object, T0>), target, this.method, true);
            if (callback != null)
            {
                callback(sender, e);
                return;
            }
        }
        else if (unsubscribeHandlerWrapper != null)
        {
            // The target is gone, so the wrapper asks its owner to remove it, and this event is
            // dropped.
            this.unsubscribeHandlerWrapper(this);
        }
    }
}
