/*
 * Invokes reflected members for a binding. Fields and properties are read or set directly, while
 * methods, constructors and indexers get an argument array built from the binding's argument
 * providers. The fixed-arity overloads and the object[] overload run the same steps: size the
 * array from the providers, create a params array when needed, place the arguments, fill defaults,
 * then dispatch on the binding's context. A TargetInvocationException from reflection is unwrapped
 * so callers see the invoked member's own exception.
 */
using System;
using System.Reflection;

internal sealed class ReflectionInvoker3 : BindingResolverBase
{
    /// <summary>
    /// Every binding with no argument providers gets this one shared array, so zero-parameter calls
    /// allocate nothing.
    /// </summary>
    private static readonly object[] EmptyArguments = new object[0];

    [MarkerAttribute2(true)]
    internal override object InvokeMember(InvocationBase binding, object member, object target)
    {
        // A null member returns the default for the binding's result type, and target is never
        // touched.
        if (member == null)
        {
            return ReflectionHelper3.GetDefaultValue(binding.GetOptions().GetResultType());
        }
        switch (binding.GetContext())
        {
            // Any context other than Field or Property, such as a method or constructor, is
            // invoked with zero arguments, so optional providers still receive their defaults.
            default:
                return InvokeFixed(binding, member, target, null, null, null, null, null, 0);

            case BindingKind.Field:
                return ((FieldInfo)member).GetValue(target);

            case BindingKind.Property:
                try
                {
                    return ((PropertyInfo)member).GetValue(target, null);
                }
                catch (TargetInvocationException ex)
                {
                    // Rethrowing the inner exception hides the reflection wrapper from callers.
                    throw ex.InnerException;
                }
        }
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object arg1)
    {
        return InvokeFixed(binding, member, target, arg1, null, null, null, null, 1);
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object arg1, object arg2)
    {
        return InvokeFixed(binding, member, target, arg1, arg2, null, null, null, 2);
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object arg1, object arg2, object arg3)
    {
        return InvokeFixed(binding, member, target, arg1, arg2, arg3, null, null, 3);
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object arg1, object arg2, object arg3, object arg4)
    {
        return InvokeFixed(binding, member, target, arg1, arg2, arg3, arg4, null, 4);
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        return InvokeFixed(binding, member, target, arg1, arg2, arg3, arg4, arg5, 5);
    }

    internal override object InvokeMember(InvocationBase binding, object member, object target, object[] args)
    {
        // When the caller supplies exactly one value per provider and SupportsDirectCall is false,
        // args is passed to the member as it is, with no copy and no default filling.
        if (args.Length == binding.GetProviders().Length && !binding.SupportsDirectCall())
        {
            return InvokeBinding(binding, member, target, args);
        }
        object[] arguments = CreateArgumentArray(binding);
        object paramsArray = CreateParamsArray(binding, args.Length);
        for (int index = 0; index < args.Length; index++)
        {
            SetArgument(arguments, paramsArray, args[index], index);
        }
        FillDefaults(binding, arguments, paramsArray, args.Length);
        return InvokeBinding(binding, member, target, arguments);
    }

    /// <summary>
    /// argCount says how many of arg1 to arg5 are real values, and the rest are skipped. For
    /// argCount 2, only arg1 and arg2 are placed, and later slots are left to FillDefaults.
    /// </summary>
    private static object InvokeFixed(InvocationBase binding, object member, object target, object arg1, object arg2, object arg3, object arg4, object arg5, int argCount)
    {
        object[] arguments = CreateArgumentArray(binding);
        object paramsArray = CreateParamsArray(binding, argCount);
        SetArgumentIfPresent(arguments, paramsArray, arg1, 0, argCount);
        SetArgumentIfPresent(arguments, paramsArray, arg2, 1, argCount);
        SetArgumentIfPresent(arguments, paramsArray, arg3, 2, argCount);
        SetArgumentIfPresent(arguments, paramsArray, arg4, 3, argCount);
        SetArgumentIfPresent(arguments, paramsArray, arg5, 4, argCount);
        FillDefaults(binding, arguments, paramsArray, argCount);
        return InvokeBinding(binding, member, target, arguments);
    }

    private static object[] CreateArgumentArray(InvocationBase binding)
    {
        int num = binding.GetProviders().Length;
        if (num != 0)
        {
            return new object[num];
        }
        return EmptyArguments;
    }

    private static object CreateParamsArray(InvocationBase binding, int argCount)
    {
        if (!binding.SupportsDirectCall())
        {
            return null;
        }
        ArgumentBinding[] array = binding.GetProviders();
        // The params array takes its element type from the last provider's element binding and its
        // length from ComputeOffset(argCount).
        return ReflectionHelper3.CreateArray(array[array.Length - 1].GetElementBinding().GetResultType(), binding.ComputeOffset(argCount));
    }

    private static void SetArgumentIfPresent(object[] arguments, object paramsArray, object value, int index, int argCount)
    {
        if (index < argCount)
        {
            SetArgument(arguments, paramsArray, value, index);
        }
    }

    private static void SetArgument(object[] arguments, object paramsArray, object value, int index)
    {
        // num is the index of the last parameter slot. With three providers and a params array,
        // indices 0 and 1 go straight into arguments, and indices 2, 3 and 4 go into the params
        // array at 0, 1 and 2. Without a params array, index 2 is stored in arguments[2].
        int num = arguments.Length - 1;
        if (index < num || (index == num && paramsArray == null))
        {
            arguments[index] = value;
        }
        else
        {
            ReflectionHelper3.SetArrayElement(paramsArray, index - num, value);
        }
    }

    private static void FillDefaults(InvocationBase binding, object[] arguments, object paramsArray, int argCount)
    {
        // The params array goes into the last slot before defaults are filled.
        if (paramsArray != null)
        {
            arguments[arguments.Length - 1] = paramsArray;
        }
        // Only slots past the supplied arguments are visited: optional providers get their default
        // value, and required ones stay null.
        for (int i = argCount; i < arguments.Length; i++)
        {
            ArgumentBinding argument = binding.GetProviders()[i];
            if (!argument.IsRequired())
            {
                arguments[i] = argument.GetDefaultValue();
            }
        }
    }

    [MarkerAttribute2(true)]
    private static object InvokeBinding(InvocationBase binding, object member, object target, object[] arguments)
    {
        try
        {
            // Field and Property contexts reaching this switch throw ArgumentOutOfRangeException.
            // The zero-argument InvokeMember reads them before getting here.
            switch (binding.GetContext())
            {
                default:
                    throw new ArgumentOutOfRangeException("binding");
                case BindingKind.Constructor:
                    return ((ConstructorInfo)member).Invoke(arguments);
                case BindingKind.Method:
                case BindingKind.StaticMethod:
                    // StaticMethod also passes target, which reflection ignores for static
                    // methods.
                    return ((MethodInfo)member).Invoke(target, arguments);
                case BindingKind.Indexer:
                    // An indexer is read with the built arguments as its index values.
                    return ((PropertyInfo)member).GetValue(target, arguments);
            }
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    [MarkerAttribute2(true)]
    internal override void SetMember(InvocationBase binding, object member, object target, object value)
    {
        // Only Field and Property contexts can be assigned, and any other context throws
        // ArgumentOutOfRangeException.
        switch (binding.GetContext())
        {
            default:
                throw new ArgumentOutOfRangeException("binding");
            case BindingKind.Field:
                ((FieldInfo)member).SetValue(target, value);
                break;
            case BindingKind.Property:
                try
                {
                    ((PropertyInfo)member).SetValue(target, value, null);
                    break;
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
        }
    }
}
