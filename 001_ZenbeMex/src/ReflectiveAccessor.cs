/// <summary>
/// Reads, assigns and invokes members through System.Reflection for a MemberInvoker, whose
/// GetSite() selects property, field, constructor, method, static method or indexer handling. The
/// fixed-arity Invoke overloads and InvokeWithArray share one packing path. CreateArgumentArray
/// sizes the list to the declared parameters, and CreateParamsArray adds a separate array when the
/// invoker is in expanded params form. SetArgument routes each supplied value, and FillDefaults
/// installs the params array and fills unsupplied parameters before InvokeMember makes the call. A
/// TargetInvocationException is unwrapped so that the member's own exception propagates.
/// </summary>
internal sealed class ReflectiveAccessor : ReflectionWriter
{
    internal ReflectiveAccessor(System.Type type) : base(type, ReflectedMemberSet.Create(type, null))
    {
    }

    /// <summary>
    /// Shared by every call to a parameterless member, so those calls allocate nothing; with length
    /// zero nothing can be written into it.
    /// </summary>
    private static readonly object[] EmptyArguments = new object[0];

    internal sealed override object Invoke7(MemberInvoker invoker, object member, object target)
    {
        // A null member skips reflection, and the result comes from AccessorRules.cxnc applied to
        // GetMemberInfo().bllp().
        if (member == null)
        {
            return AccessorRules.cxnc(invoker.GetMemberInfo().bllp());
        }

        MemberKind2 kind = invoker.GetSite();
        object result;
        switch (kind)
        {
            case MemberKind2.Property:
                try
                {
                    result = ((System.Reflection.PropertyInfo)member).GetValue(target, null);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    // Rethrowing InnerException lets callers see the getter's own exception
                    // instead of the reflection wrapper.
                    throw ex.InnerException;
                }

                break;
            case MemberKind2.Field:
                return ((System.Reflection.FieldInfo)member).GetValue(target);
            default:
                // Methods, constructors and indexers go through the general path with a count of
                // 0, which leaves every declared parameter to FillDefaults.
                return InvokeWithArgs(invoker, member, target, null, null, null, null, null, 0);
        }

        return result;
    }

    internal sealed override object Invoke6(MemberInvoker invoker, object member, object target, object arg1)
    {
        // Invoke6 through Invoke2 pass one to five arguments; the final number tells
        // InvokeWithArgs how many of the five slots are real, so padding nulls are not taken as
        // supplied nulls.
        return InvokeWithArgs(invoker, member, target, arg1, null, null, null, null, 1);
    }

    internal sealed override object Invoke5(MemberInvoker invoker, object member, object target, object arg1, object arg2)
    {
        return InvokeWithArgs(invoker, member, target, arg1, arg2, null, null, null, 2);
    }

    internal sealed override object Invoke4(MemberInvoker invoker, object member, object target, object arg1, object arg2, object arg3)
    {
        return InvokeWithArgs(invoker, member, target, arg1, arg2, arg3, null, null, 3);
    }

    internal sealed override object Invoke3(MemberInvoker invoker, object member, object target, object arg1, object arg2, object arg3, object arg4)
    {
        return InvokeWithArgs(invoker, member, target, arg1, arg2, arg3, arg4, null, 4);
    }

    internal sealed override object Invoke2(MemberInvoker invoker, object member, object target, object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        return InvokeWithArgs(invoker, member, target, arg1, arg2, arg3, arg4, arg5, 5);
    }

    internal override object InvokeWithArray(MemberInvoker invoker, object member, object target, object[] args)
    {
        // Fast path: when exactly one value per parameter is supplied and the invoker is not
        // expanded, the caller's array goes to the member unchanged.
        if (args.Length == invoker.GetParameters().Length && !invoker.IsExpanded())
        {
            return InvokeMember(invoker, member, target, args);
        }

        object[] arguments = CreateArgumentArray(invoker);
        object paramsArray = CreateParamsArray(invoker, args.Length);
        for (int i = 0; i < args.Length; i++)
        {
            SetArgument(arguments, paramsArray, args[i], i);
        }

        FillDefaults(invoker, arguments, paramsArray, args.Length);
        return InvokeMember(invoker, member, target, arguments);
    }

    private static object InvokeWithArgs(MemberInvoker invoker, object member, object target, object arg1, object arg2, object arg3, object arg4, object arg5, int count)
    {
        object[] arguments = CreateArgumentArray(invoker);
        object paramsArray = CreateParamsArray(invoker, count);
        SetArgumentIfPresent(arguments, paramsArray, arg1, 0, count);
        SetArgumentIfPresent(arguments, paramsArray, arg2, 1, count);
        SetArgumentIfPresent(arguments, paramsArray, arg3, 2, count);
        SetArgumentIfPresent(arguments, paramsArray, arg4, 3, count);
        SetArgumentIfPresent(arguments, paramsArray, arg5, 4, count);
        FillDefaults(invoker, arguments, paramsArray, count);
        return InvokeMember(invoker, member, target, arguments);
    }

    private static object[] CreateArgumentArray(MemberInvoker invoker)
    {
        int length = invoker.GetParameters().Length;
        if (length != 0)
        {
            return new object[length];
        }

        return EmptyArguments;
    }

    private static object CreateParamsArray(MemberInvoker invoker, int count)
    {
        if (!invoker.IsExpanded())
        {
            return null;
        }

        ArgumentInfo2[] parameters = invoker.GetParameters();
        // The params array comes from AccessorRules.cxmr, built from the last parameter's
        // cdsn().bllp() and the count that GetVarArgIndex derives from the supplied values.
        return AccessorRules.cxmr(parameters[parameters.Length - 1].cdsn().bllp(), invoker.GetVarArgIndex(count));
    }

    private static void SetArgumentIfPresent(object[] arguments, object paramsArray, object value, int index, int count)
    {
        if (index < count)
        {
            SetArgument(arguments, paramsArray, value, index);
        }
    }

    private static void SetArgument(object[] arguments, object paramsArray, object value, int index)
    {
        int last = arguments.Length - 1;
        // Values before the last parameter go straight into place, as does a value for the last
        // one when there is no params array; later values go into the params array at index minus
        // last. Example: three parameters with the last expanded and five values put values 0 and
        // 1 in arguments[0] and [1], and values 2, 3 and 4 in params slots 0, 1 and 2.
        if (index < last || index == last && paramsArray == null)
        {
            arguments[index] = value;
            return;
        }

        AccessorRules.cxmr(paramsArray, index - last, value);
    }

    private static void FillDefaults(MemberInvoker invoker, object[] arguments, object paramsArray, int count)
    {
        if (paramsArray != null)
        {
            // The packed params array always occupies the last declared parameter slot.
            arguments[arguments.Length - 1] = paramsArray;
        }

        for (int i = count; i < arguments.Length; i++)
        {
            ArgumentInfo2 parameter = invoker.GetParameters()[i];
            // From the first unsupplied position on, a parameter whose cdsm() is false takes
            // cdsq(); any other keeps its current slot content.
            if (!parameter.cdsm())
            {
                arguments[i] = parameter.cdsq();
            }
        }
    }

    private static object InvokeMember(MemberInvoker invoker, object member, object target, object[] arguments)
    {
        try
        {
            switch (invoker.GetSite())
            {
                case MemberKind2.Constructor:
                    return ((System.Reflection.ConstructorInfo)member).Invoke(arguments);
                case MemberKind2.Method:
                case MemberKind2.StaticMethod:
                    return ((System.Reflection.MethodInfo)member).Invoke(target, arguments);
                case MemberKind2.Indexer:
                    return ((System.Reflection.PropertyInfo)member).GetValue(target, arguments);
                default:
                    // Only constructors, methods, static methods and indexers are callable here;
                    // plain property and field reads are handled in Invoke7.
                    throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076730458));
            }
        }
        catch (System.Reflection.TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    internal sealed override void SetMember(MemberInvoker invoker, object member, object target, object value)
    {
        switch (invoker.GetSite())
        {
            case MemberKind2.Property:
                try
                {
                    ((System.Reflection.PropertyInfo)member).SetValue(target, value, null);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }

                break;
            case MemberKind2.Field:
                ((System.Reflection.FieldInfo)member).SetValue(target, value);
                return;
            default:
                // Only properties and fields can be assigned.
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076730413));
        }
    }
}
