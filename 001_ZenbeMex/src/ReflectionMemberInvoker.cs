/*
 * Carries out a call site's member access through System.Reflection, with the binder kind choosing
 * constructor call, method call, indexer read, property or field access. Every argument-taking
 * path builds an array sized to the member's parameter list. Extra positional values go into a
 * params array when the call site reports IsOptional, and trailing ordinary parameters are filled
 * with their defaults. The filled array is then dispatched through InvokeMember. Exceptions thrown
 * by the invoked member surface unwrapped from TargetInvocationException.
 */
#pragma warning disable 1591

/// <summary>
/// Invokes constructors, methods, properties and fields through reflection for a call site.
/// </summary>
internal sealed class ReflectionMemberInvoker : MemberInvokerBase
{
    private static readonly object[] gEmptyArguments = new object[0];

    internal ReflectionMemberInvoker(System.Type type) : base(type, ReflectedMemberSet.CreateFor(type, null))
    {
    }

    internal sealed override object Invoke(CallSiteBase callSite, object member, object target)
    {
        // A null member yields the default value of the call site's CLR type instead of an
        // invocation.
        if (member == null)
            return ReflectionTypeHelper.GetTypeDefault(callSite.GetBinderInfo().GetClrType());

        object result;
        switch (callSite.GetBinder())
        {
            case Binder.Property:
                try
                {
                    result = ((System.Reflection.PropertyInfo)member).GetValue(target, null);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    // Reflection wraps what the getter throws in TargetInvocationException;
                    // rethrowing the inner exception lets callers see its original type.
                    throw e.InnerException;
                }
                break;
            case Binder.Field:
                return ((System.Reflection.FieldInfo)member).GetValue(target);
            default:
                // Other binders take the general path with zero supplied values, so every ordinary
                // parameter gets its default.
                return InvokeWithArguments(callSite, member, target, null, null, null, null, null, 0);
        }
        return result;
    }

    /// <summary>
    /// The fixed-arity overloads pad unused slots with null and pass a count, so only the first
    /// count values are placed.
    /// </summary>
    internal sealed override object Invoke(CallSiteBase callSite, object member, object target, object arg1)
    {
        return InvokeWithArguments(callSite, member, target, arg1, null, null, null, null, 1);
    }

    internal sealed override object Invoke(CallSiteBase callSite, object member, object target, object arg1, object arg2)
    {
        return InvokeWithArguments(callSite, member, target, arg1, arg2, null, null, null, 2);
    }

    internal sealed override object Invoke(CallSiteBase callSite, object member, object target, object arg1, object arg2, object arg3)
    {
        return InvokeWithArguments(callSite, member, target, arg1, arg2, arg3, null, null, 3);
    }

    internal sealed override object Invoke(CallSiteBase callSite, object member, object target, object arg1, object arg2, object arg3, object arg4)
    {
        return InvokeWithArguments(callSite, member, target, arg1, arg2, arg3, arg4, null, 4);
    }

    internal sealed override object Invoke(CallSiteBase callSite, object member, object target, object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        return InvokeWithArguments(callSite, member, target, arg1, arg2, arg3, arg4, arg5, 5);
    }

    internal override object Invoke(CallSiteBase callSite, object member, object target, object[] args)
    {
        // With a matching count and no IsOptional, the caller's array goes to reflection as is;
        // otherwise a fresh array is built and filled.
        if (args.Length == callSite.GetArguments().Length && !callSite.IsOptional())
            return InvokeMember(callSite, member, target, args);

        object[] arguments = CreateArgumentArray(callSite);
        object paramArray = CreateParamArray(callSite, args.Length);
        for (int i = 0; i < args.Length; i++)
            SetArgument(arguments, paramArray, args[i], i);

        CompleteArguments(callSite, arguments, paramArray, args.Length);
        return InvokeMember(callSite, member, target, arguments);
    }

    private static object InvokeWithArguments(CallSiteBase callSite, object member, object target,
        object arg1, object arg2, object arg3, object arg4, object arg5, int count)
    {
        object[] arguments = CreateArgumentArray(callSite);
        object paramArray = CreateParamArray(callSite, count);
        SetArgument(arguments, paramArray, arg1, 0, count);
        SetArgument(arguments, paramArray, arg2, 1, count);
        SetArgument(arguments, paramArray, arg3, 2, count);
        SetArgument(arguments, paramArray, arg4, 3, count);
        SetArgument(arguments, paramArray, arg5, 4, count);
        CompleteArguments(callSite, arguments, paramArray, count);
        return InvokeMember(callSite, member, target, arguments);
    }

    private static object[] CreateArgumentArray(CallSiteBase callSite)
    {
        int length = callSite.GetArguments().Length;
        if (length != 0)
            return new object[length];
        return gEmptyArguments;
    }

    /// <summary>
    /// A params array exists only for IsOptional call sites; its element type comes from the last
    /// parameter and its length from GetOverflowIndex(count).
    /// </summary>
    private static object CreateParamArray(CallSiteBase callSite, int count)
    {
        if (!callSite.IsOptional())
            return null;

        ArgumentAttribute[] parameters = callSite.GetArguments();
        return ReflectionTypeHelper.CreateArray(parameters[parameters.Length - 1].GetTypeInfo().GetClrType(), callSite.GetOverflowIndex(count));
    }

    private static void SetArgument(object[] arguments, object paramArray, object value, int index, int count)
    {
        if (index < count)
            SetArgument(arguments, paramArray, value, index);
    }

    /// <summary>
    /// Positions before the last parameter go straight into arguments, as does the last one when
    /// there is no params array; later positions land in the params array at index minus lastIndex,
    /// so with three parameters and five values, values 2 to 4 fill params slots 0 to 2.
    /// </summary>
    private static void SetArgument(object[] arguments, object paramArray, object value, int index)
    {
        int lastIndex = arguments.Length - 1;
        if (index < lastIndex || index == lastIndex && paramArray == null)
        {
            arguments[index] = value;
            return;
        }
        ReflectionTypeHelper.SetArrayItem(paramArray, index - lastIndex, value);
    }

    /// <summary>
    /// The params array takes the last slot, then each non-params parameter from start onward gets
    /// its default; for (a, b, params c) with one value, b gets its declared default and c keeps
    /// the built array.
    /// </summary>
    private static void CompleteArguments(CallSiteBase callSite, object[] arguments, object paramArray, int start)
    {
        if (paramArray != null)
            arguments[arguments.Length - 1] = paramArray;

        for (int i = start; i < arguments.Length; i++)
        {
            ArgumentAttribute parameter = callSite.GetArguments()[i];
            if (!parameter.IsParamArray())
                arguments[i] = parameter.GetDefaultValue();
        }
    }

    /// <summary>
    /// Constructors ignore the target; Indexer reads the property with the arguments as index
    /// values, and any other binder throws, so Property and Field are only served by the
    /// no-argument Invoke.
    /// </summary>
    private static object InvokeMember(CallSiteBase callSite, object member, object target, object[] arguments)
    {
        try
        {
            switch (callSite.GetBinder())
            {
                case Binder.Constructor:
                    return ((System.Reflection.ConstructorInfo)member).Invoke(arguments);
                case Binder.Method:
                case Binder.StaticMethod:
                    return ((System.Reflection.MethodInfo)member).Invoke(target, arguments);
                case Binder.Indexer:
                    return ((System.Reflection.PropertyInfo)member).GetValue(target, arguments);
                default:
                    throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247198835));
            }
        }
        catch (System.Reflection.TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    /// <summary>
    /// Only Property and Field binders can be set; properties are set without index values, and any
    /// other binder throws ArgumentOutOfRangeException.
    /// </summary>
    internal sealed override void SetMember(CallSiteBase callSite, object member, object target, object value)
    {
        switch (callSite.GetBinder())
        {
            case Binder.Property:
                try
                {
                    ((System.Reflection.PropertyInfo)member).SetValue(target, value, null);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    throw e.InnerException;
                }
                break;
            case Binder.Field:
                ((System.Reflection.FieldInfo)member).SetValue(target, value);
                return;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247198824));
        }
    }
}

#pragma warning restore 1591
