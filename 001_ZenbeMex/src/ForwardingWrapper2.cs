/*
 * Accessor that hands every overridden member straight to a wrapped inner accessor, passing
 * arguments unchanged and returning its result. A subclass can override any of these members to
 * change one behaviour, and all the others keep going to the inner accessor. The wrapper holds no
 * state of its own beyond the inner reference.
 */
using System;

internal abstract class ForwardingWrapper2 : Accessor
{
    /// <summary>
    /// Set once in the constructor and never replaced. There is no null check, so a null inner only
    /// fails when a member is first called.
    /// </summary>
    private readonly Accessor inner;
    protected ForwardingWrapper2(Accessor inner)
    {
        this.inner = inner;
    }
    /// <summary>
    /// The lookup variants below differ only in whether a target object, a member name and
    /// arguments are supplied. Each one forwards to the member of the same name on inner.
    /// </summary>
    internal override MemberInvoker Invoke(string fieldName)
    {
        return inner.Invoke(fieldName);
    }
    internal override MemberInvoker InvokeNamed(object obj, string fieldName)
    {
        return inner.InvokeNamed(obj, fieldName);
    }
    internal override MemberInvoker InvokeNamedWithArg(object obj, string fieldName, Argument2 target)
    {
        return inner.InvokeNamedWithArg(obj, fieldName, target);
    }
    internal override MemberInvoker InvokeWithArgs(object obj, Argument2[] args)
    {
        return inner.InvokeWithArgs(obj, args);
    }
    internal override MemberInvoker InvokeNamedWithArgs(string fieldName, Argument2[] args)
    {
        return inner.InvokeNamedWithArgs(fieldName, args);
    }
    internal override MemberInvoker InvokeNamedWithArgArray(object obj, string methodName, Argument2[] args)
    {
        return inner.InvokeNamedWithArgArray(obj, methodName, args);
    }
    internal override MemberInvoker InvokeWithArgArray(Argument2[] args)
    {
        return inner.InvokeWithArgArray(args);
    }
    /// <summary>
    /// The InvokeOnTarget overloads take one to six parameters after the invoker and forward them
    /// in the same order. Arguments beyond those fixed counts go through the array overload.
    /// </summary>
    internal override object InvokeOnTarget(MemberInvoker type, object param1, object param2)
    {
        return inner.InvokeOnTarget(type, param1, param2);
    }
    internal override object InvokeOnTarget2(MemberInvoker type, object param1, object param2, object param3)
    {
        return inner.InvokeOnTarget2(type, param1, param2, param3);
    }
    internal override object InvokeOnTarget3(MemberInvoker type, object param1, object param2, object param3, object param4)
    {
        return inner.InvokeOnTarget3(type, param1, param2, param3, param4);
    }
    internal override object InvokeOnTarget4(MemberInvoker type, object param1, object param2, object param3, object param4, object param5)
    {
        return inner.InvokeOnTarget4(type, param1, param2, param3, param4, param5);
    }
    internal override object InvokeOnTarget5(MemberInvoker type, object param1, object param2, object param3, object param4, object param5, object param6)
    {
        return inner.InvokeOnTarget5(type, param1, param2, param3, param4, param5, param6);
    }
    internal override object InvokeOnTarget6(MemberInvoker type, object param1, object param2, object param3, object param4, object param5, object param6, object param7)
    {
        return inner.InvokeOnTarget6(type, param1, param2, param3, param4, param5, param6, param7);
    }
    internal override object InvokeOnTargetWithArray(MemberInvoker type, object param1, object param2, object[] paramsArray)
    {
        return inner.InvokeOnTargetWithArray(type, param1, param2, paramsArray);
    }
    /// <summary>
    /// Same as the object-returning forms, except that no result comes back.
    /// </summary>
    internal override void InvokeVoidOnTarget(MemberInvoker type, object param1, object param2, object param3)
    {
        inner.InvokeVoidOnTarget(type, param1, param2, param3);
    }
    /// <summary>
    /// Type support is forwarded too, so the wrapper accepts exactly the types the inner accessor
    /// accepts.
    /// </summary>
    public override bool CanMap(Type type)
    {
        return inner.CanMap(type);
    }
}
