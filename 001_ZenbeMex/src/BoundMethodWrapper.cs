/*
 * Wraps a method that TypeConverterRegistry finds for a type and an argument list as a binding
 * source. Its result type comes from the method's binder info. Bind is the only way to build one,
 * and Invoke then hands the method and the stored argument sources to InvocationHelper.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BoundMethodWrapper : BindingSource3
{
    private readonly CallSiteBase method;
    private readonly BindingSource3[] arguments;

    private BoundMethodWrapper(CallSiteBase d, BindingSource3[] e) : base(d.GetBinderInfo().GetResultType())
    {
        method = d;
        arguments = e;
    }

    internal static BoundMethodWrapper Bind(System.Type d, BindingSource3[] e, EvaluationContext x)
    {
        System.Type by = d;
        ArgumentSpec[] y = e;
        CallSiteBase @as = TypeConverterRegistry.FindMethod(by, y, x);
        if (@as != null)
        {
            return new BoundMethodWrapper(@as, e);
        }

        // When no method matches, BindingException is thrown with the type in its message, so Bind
        // never returns null.
        throw new BindingException(string.Format(StringTable.Get(1247196589), d));
    }

    public override object Invoke()
    {
        return InvocationHelper.Invoke(method, null, arguments);
    }

    [SpecialName]
    internal override ArrayTypeKind GetMemberKind()
    {
        return ArrayTypeKind.ClrObject;
    }

    [SpecialName]
    public override object GetFirstOperand()
    {
        return method.GetBinderInfo().GetFirstOperand();
    }

    [SpecialName]
    public override object GetSecondOperand()
    {
        return method.GetBinderInfo().GetSecondOperand();
    }
}
