/// <summary>
/// Wraps another Dispatcher and passes every call it overrides straight to it, returning the inner
/// result unchanged. A subclass can override only the Resolve, Write or CanHandle members it needs
/// and inherit pass-through behaviour for the rest. It keeps no state of its own beyond the wrapped
/// instance, and it adds no checks, caching or argument reordering.
/// </summary>
internal abstract class DelegatingBinder : Dispatcher
{
    /// <summary>
    /// Every forwarded call goes here; it is set once and never replaced, so all forwarding reaches
    /// the same instance for the binder's lifetime.
    /// </summary>
    private readonly Dispatcher inner;

    /// <summary>
    /// No null check is made, so a null inner dispatcher fails only when the first forwarded member
    /// is called, not at construction.
    /// </summary>
    protected DelegatingBinder(Dispatcher inner)
    {
        this.inner = inner;
    }

    internal override CallSiteBase Resolve(string name)
    {
        return this.inner.Resolve(name);
    }

    internal override CallSiteBase Resolve(object target, string name)
    {
        return this.inner.Resolve(target, name);
    }

    internal override CallSiteBase Resolve(object target, string name, ArgumentSpec argument)
    {
        return this.inner.Resolve(target, name, argument);
    }

    internal override CallSiteBase Resolve(object target, ArgumentSpec[] arguments)
    {
        return this.inner.Resolve(target, arguments);
    }

    internal override CallSiteBase Resolve(string name, ArgumentSpec[] arguments)
    {
        return this.inner.Resolve(name, arguments);
    }

    internal override CallSiteBase Resolve(object target, string name, ArgumentSpec[] arguments)
    {
        return this.inner.Resolve(target, name, arguments);
    }

    internal override CallSiteBase Resolve(ArgumentSpec[] arguments)
    {
        return this.inner.Resolve(arguments);
    }

    /// <summary>
    /// The fixed-arity overloads from one to six arguments and the array overload all forward the
    /// site, target and arguments in the same positions they arrived in.
    /// </summary>
    internal override object Resolve(CallSiteBase site, object target, object arg1)
    {
        return this.inner.Resolve(site, target, arg1);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object arg2)
    {
        return this.inner.Resolve(site, target, arg1, arg2);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object arg2, object arg3)
    {
        return this.inner.Resolve(site, target, arg1, arg2, arg3);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object arg2, object arg3, object arg4)
    {
        return this.inner.Resolve(site, target, arg1, arg2, arg3, arg4);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        return this.inner.Resolve(site, target, arg1, arg2, arg3, arg4, arg5);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object arg2, object arg3, object arg4, object arg5, object arg6)
    {
        return this.inner.Resolve(site, target, arg1, arg2, arg3, arg4, arg5, arg6);
    }

    internal override object Resolve(CallSiteBase site, object target, object arg1, object[] args)
    {
        return this.inner.Resolve(site, target, arg1, args);
    }

    internal override void Write(CallSiteBase site, object target, object arg1, object arg2)
    {
        this.inner.Write(site, target, arg1, arg2);
    }

    public override bool CanHandle(System.Type type)
    {
        return this.inner.CanHandle(type);
    }
}
