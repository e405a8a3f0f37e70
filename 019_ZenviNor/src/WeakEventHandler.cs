/*
 * Holds an event handler's method plus only a weak reference to its target, so the subscription
 * does not keep the target alive. Each Dispatch rebuilds and invokes a delegate. Once an instance
 * target has been collected, the handler passes itself to the removal callback instead.
 */
using System;
using System.Diagnostics;
using System.Reflection;

[DebuggerNonUserCode]
internal sealed class WeakEventHandler<T0> where T0 : EventArgs {
    private readonly Action<WeakEventHandler<T0>> removeCallback;
    private readonly WeakReference targetReference;
    private readonly MethodInfo method;
    public WeakEventHandler(EventHandler<T0> handler, Action<WeakEventHandler<T0>> onRemove) {
        removeCallback = onRemove;
        method = handler.Method;
        // Passing true makes this a long weak reference, which keeps returning the target until
        // the target is actually reclaimed, even after finalization.
        targetReference = new WeakReference(handler.Target, true);
    }
    public bool Matches(Delegate handler) {
        if (handler == null) {
            return false;
        }
        if (handler.Method == this.method) {
            // A static handler has a null target, so it matches when the methods are equal and the
            // other target is also null.
            return handler.Target == targetReference.Target;
        }
        return false;
    }

    [DebuggerNonUserCode]
    public void Dispatch(object sender, T0 args) {
        // The target is read once into a local, so it cannot be collected between the null check
        // and the bind; for a static method it stays null.
        object target = targetReference.Target;
        if (target != null || method.IsStatic) {
            PairCallback<object, T0> callback = (PairCallback<object, T0>)Delegate.CreateDelegate(typeof(PairCallback<object, T0>), target, method, true);
            if (callback != null) {
                callback.Invoke(sender, args);
            }
        } else if (removeCallback != null) {
            removeCallback.Invoke(this);
        }
    }
}
