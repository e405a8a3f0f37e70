/*
 * Resolves a member call, either on a data node or on a type for static use, into a BindingResult.
 * The result holds either a member invoker with its target and arguments, or a typed value. Create
 * tries an invoker from TypeConverters first and then a value from the settings editor. It returns
 * an empty result when the target already has a value or when the settings report changes. When
 * none of these applies, it throws an exception naming the member and the type.
 */
using System;

internal sealed class BindingResult : BindingBase
{
    private BindingResult(IDataNode target, MemberInvoker invoker, IDataNode[] args) : base(target, invoker, args)
    {
    }

    private BindingResult(ITypedValue value) : base(value)
    {
    }

    private BindingResult()
    {
    }

    internal static BindingResult Create(IDataNode target, String name, IDataNode[] args, ISettingsSource settings)
    {
        if (target.HasValue())
        {
            return new BindingResult();
        }

        IDataNode targetValue = target;
        String nameValue = name;
        Argument2[] argsValue = args;
        MemberInvoker invoker = TypeConverters.CreateInvoker((Argument2)targetValue, nameValue, argsValue, settings);
        if (invoker != null)
            return new BindingResult(target, invoker, args);

        ITypedValue value = settings.GetEditor().AddWithParts(target, name, args);
        if (value != null)
            return new BindingResult(value);

        if (settings.HasChanges())
            return new BindingResult();

        throw CreateException(target.GetType(), name);
    }


    internal static BindingResult CreateFromType(Type type, String name, IDataNode[] args, ISettingsSource settings)
    {
        Type typeValue = type;
        String nameValue = name;
        Argument2[] argsValue = args;
        MemberInvoker invoker = TypeConverters.CreateInvoker(typeValue, nameValue, argsValue, settings);
        // No target node is kept, so the invoker is bound to the type itself.
        if (invoker != null)
            return new BindingResult((IDataNode)null, invoker, args);

        throw CreateException(type, name);
    }

    private static CryptoException CreateException(Type type, String name)
    {
        return new CryptoException(string.Format(StringTable2.Lookup(-2076732905), (object)name, (object)type));
    }

    internal override MemberKind Kind()
    {
        return MemberKind.Binding;
    }
}
