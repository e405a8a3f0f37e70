using System;
using System.Reflection;


/// <summary>
/// Event handler that holds its subscriber through a weak reference.
/// </summary>
/// <typeparam name="T0">The type of the object sent as an argument.</typeparam>
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class WeakEventHandler<T0> where T0: EventArgs
{
    /// <summary>
    /// Delegate that is called to remove this point from the invocation list.
    /// </summary>
    private readonly Action<WeakEventHandler<T0>> m_OnAutoRemoveCallback;

    /// <summary>
    /// The object containing the subscriber method.
    /// </summary>
    private readonly WeakReference m_objTarget;

    /// <summary> The method to be called when the subscriber is called through WeakEventHandler. </summary>
    private readonly MethodInfo m_objMethodInfo;


    /// <summary>
    /// Sets the object and method to be called, and stores the object in a weak reference.
    /// </summary>
    /// <param name="eventHandler">The handler to point to.</param>
    /// <param name="onAutoRemoveCallback">The delegate to be called to remove this point from the event invocation list.</param>
    public WeakEventHandler(EventHandler<T0> eventHandler, Action<WeakEventHandler<T0>> onAutoRemoveCallback)
    {
        m_OnAutoRemoveCallback = onAutoRemoveCallback;
        // get a weak reference to the target object
        this.m_objMethodInfo = eventHandler.Method;
        // The weak reference lets the subscriber be collected while still subscribed. A static
        // handler has a null Target, so Invoke tells it from a collected one by the method.
        this.m_objTarget = new WeakReference(eventHandler.Target, true);
    }

    /// <summary>
    /// Checks whether a delegate matches this handler.
    /// </summary>
    /// <param name="objDelegate"> An event handler to test against this one.</param>
    /// <returns> true if the delegate given points to the same target and method being wrapped.</returns>
    public bool Matches(Delegate objDelegate)
    {
        if (objDelegate == null)
        {
            return false;
        }

        // Compares against the live target, so a collected subscriber never matches.
        return ((objDelegate.Method == this.m_objMethodInfo) && (objDelegate.Target == this.m_objTarget.Target));
    }

    /// <summary> Calls the delegate. </summary>
    /// <remarks> 
    /// Handles calling the delegate via late binding.
    /// </remarks>    
    /// <param name="sender">The sender.</param> 
    /// <param name="e">The event argument.</param>
    [System.Diagnostics.DebuggerNonUserCode()]
    public void Invoke(object sender, T0 e)
    {
        var objTarget = m_objTarget.Target;
        if (objTarget != null || m_objMethodInfo.IsStatic)
        {
            // A new delegate is bound for each call to the current target. The final true makes
            // binding failures throw.
            var objHandler = (EventInvoker<object, T0>)System.Delegate.CreateDelegate(typeof(EventInvoker<object, T0>), objTarget, m_objMethodInfo, true);

            if (objHandler != null)
            {
                objHandler(sender, e);
            }
        }
        else if (m_OnAutoRemoveCallback != null)
        {
            // clean up
            m_OnAutoRemoveCallback(this);
        }
    }
}
