/*
 * Builds DynamicMethod objects whose IL forwards to reflected members: constructors, an instance
 * method found by name, static methods chosen by MethodLookup.dnyu, and property and field
 * accessors. Each method is created in this class's module with the last DynamicMethod argument
 * true, which skips visibility checks so the emitted IL can reach non-public members. Getter and
 * setter bodies get their signatures from NewGetterMethod and NewSetterMethod. Each body then
 * casts or unboxes its first argument to the declaring type before accessing the member.
 * CreateDelegate turns a finished DynamicMethod into a typed delegate and passes null through
 * unchanged.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

internal sealed class DynamicMethodFactory : DynamicBase
{
    [RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    [RequiresDynamicCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    public DynamicMethodFactory()
    {
    }

    /// <summary>
    /// Emits a factory that takes one object array and returns a new instance of the declaring
    /// type. For each constructor parameter i, it loads args[i] and applies Unbox_Any to the
    /// parameter type, which unboxes value types and casts reference types. For a constructor (int,
    /// string), args[0] is unboxed to int and args[1] is cast to string before Newobj. The array
    /// must hold at least as many entries as the constructor has parameters.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    private static DynamicMethod CreateConstructor(ConstructorInfo constructor)
    {
        Type declaringType = constructor.DeclaringType;
        ParameterInfo[] parameters = constructor.GetParameters();
        int parameterCount = parameters.Length;
        DynamicMethod method = new DynamicMethod(ConstructorInfo.ConstructorName, declaringType, new Type[] { typeof(object[]) }, typeof(DynamicMethodFactory).Module, true);
        ILGenerator il = method.GetILGenerator();
        for (int i = 0; i < parameterCount; i++)
        {
            Type parameterType = parameters[i].ParameterType;
            il.Emit(OpCodes.Ldarg_0);
            // Ldc_I4 pushes i as the array index, so the order of entries in the array must match
            // the constructor's parameter order.
            il.Emit(OpCodes.Ldc_I4, i);
            il.Emit(OpCodes.Ldelem_Ref);
            il.Emit(OpCodes.Unbox_Any, parameterType);
        }
        il.Emit(OpCodes.Newobj, constructor);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a factory with four typed parameters, arg0 to arg3, that calls the constructor
    /// directly. Only as many arguments are loaded as the constructor has parameters, and they are
    /// passed without unboxing or casting. Any trailing arguments beyond the parameter count are
    /// ignored.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    private static DynamicMethod CreateConstructor(ConstructorInfo constructor, Type arg0, Type arg1, Type arg2, Type arg3)
    {
        Type declaringType = constructor.DeclaringType;
        int parameterCount = constructor.GetParameters().Length;
        DynamicMethod method = new DynamicMethod(ConstructorInfo.ConstructorName, declaringType, new Type[] { arg0, arg1, arg2, arg3 }, typeof(DynamicMethodFactory).Module, true);
        ILGenerator il = method.GetILGenerator();
        for (int i = 0; i < parameterCount; i++)
        {
            OpCode loadArgument;
            switch (i)
            {
                case 0:
                    loadArgument = OpCodes.Ldarg_0;
                    break;
                case 1:
                    loadArgument = OpCodes.Ldarg_1;
                    break;
                case 2:
                    loadArgument = OpCodes.Ldarg_2;
                    break;
                case 3:
                    loadArgument = OpCodes.Ldarg_3;
                    break;
                // A constructor with more than four parameters reaches this branch and throws
                // while the IL is being built, because only Ldarg_0 to Ldarg_3 are handled.
                default:
                    throw new InvalidOperationException();
            }
            il.Emit(loadArgument);
        }
        il.Emit(OpCodes.Newobj, constructor);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a void method that takes an instance of type and a CallState.drfo value. It calls,
    /// through Callvirt, the instance method found under the first string-table name, or under the
    /// second name if the first lookup gives null, passing the second argument.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    private static DynamicMethod CreateInvoker([Parameter(Ordinal2.PublicMethods)] Type type)
    {
        MethodInfo target = type.GetMethod(StringTable2.Lookup(-2077882283)) ?? type.GetMethod(StringTable2.Lookup(-2077882302));
        DynamicMethod method = new DynamicMethod(target.Name, typeof(void), new Type[] { type, CallState.drfo }, typeof(DynamicMethodFactory).Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Callvirt, target);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a one-argument forwarder that takes argumentType and returns returnType. It Calls the
    /// static method that MethodLookup.dnyu picks for returnType and sourceType, passing its
    /// argument straight through.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    [PlatformWarning("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", fjuk = "The constructor has been marked RequiresUnreferencedCode")]
    private static DynamicMethod CreateStaticCall(Type returnType, Type sourceType, Type argumentType)
    {
        MethodInfo target = MethodLookup.dnyu(returnType, sourceType);
        DynamicMethod method = new DynamicMethod(target.Name, returnType, new Type[] { argumentType }, typeof(DynamicMethodFactory).Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, target);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Builds the same forwarder as the three-type overload, except that elementType is also passed
    /// to MethodLookup.dnyu when choosing the target.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    [PlatformWarning("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", fjuk = "The constructor has been marked RequiresUnreferencedCode")]
    private static DynamicMethod CreateStaticCall(Type returnType, Type sourceType, Type elementType, Type argumentType)
    {
        MethodInfo target = MethodLookup.dnyu(returnType, sourceType, elementType);
        DynamicMethod method = new DynamicMethod(target.Name, returnType, new Type[] { argumentType }, typeof(DynamicMethodFactory).Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, target);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a getter that takes a CallState.drfo value and returns valueType. A value-type
    /// declaring type is unboxed to a managed pointer and its getter is invoked with Call. A
    /// reference type is cast with Castclass and its getter is invoked with Callvirt.
    /// </summary>
    private static DynamicMethod CreateGetter(PropertyInfo property, Type valueType)
    {
        MethodInfo getter = property.GetMethod;
        Type declaringType = property.DeclaringType;
        Type propertyType = property.PropertyType;
        DynamicMethod method = NewGetterMethod(property.Name, valueType);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        if (declaringType.IsValueType)
        {
            il.Emit(OpCodes.Unbox, declaringType);
            il.Emit(OpCodes.Call, getter);
        }
        else
        {
            il.Emit(OpCodes.Castclass, declaringType);
            il.Emit(OpCodes.Callvirt, getter);
        }
        // The result is boxed only when the property is a value type and valueType differs. An int
        // property read as object is boxed, while one read as int is returned as is.
        // Reference-type results are never cast.
        if (propertyType != valueType && propertyType.IsValueType)
        {
            il.Emit(OpCodes.Box, propertyType);
        }
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a setter that takes a CallState.drfo target and a valueType value. For a value-type
    /// declaring type, Unbox yields a pointer into the boxed instance, so the assignment changes
    /// that box and only holders of the same box see the change.
    /// </summary>
    private static DynamicMethod CreateSetter(PropertyInfo property, Type valueType)
    {
        MethodInfo setter = property.SetMethod;
        Type declaringType = property.DeclaringType;
        Type propertyType = property.PropertyType;
        DynamicMethod method = NewSetterMethod(property.Name, valueType);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(declaringType.IsValueType ? OpCodes.Unbox : OpCodes.Castclass, declaringType);
        il.Emit(OpCodes.Ldarg_1);
        // A value-type property supplied through a different valueType, such as object, is unboxed
        // with Unbox_Any before the setter runs.
        if (propertyType != valueType && propertyType.IsValueType)
        {
            il.Emit(OpCodes.Unbox_Any, propertyType);
        }
        // Call pairs with the managed pointer from Unbox, and Callvirt pairs with the cast
        // reference, which Callvirt also checks for null.
        il.Emit(declaringType.IsValueType ? OpCodes.Call : OpCodes.Callvirt, setter);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a field getter with the same casting and boxing rules as the property getter. It reads
    /// the field directly with Ldfld, so no accessor method is involved.
    /// </summary>
    private static DynamicMethod CreateGetter(FieldInfo field, Type valueType)
    {
        Type declaringType = field.DeclaringType;
        Type fieldType = field.FieldType;
        DynamicMethod method = NewGetterMethod(field.Name, valueType);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(declaringType.IsValueType ? OpCodes.Unbox : OpCodes.Castclass, declaringType);
        il.Emit(OpCodes.Ldfld, field);
        if (fieldType.IsValueType && fieldType != valueType)
        {
            il.Emit(OpCodes.Box, fieldType);
        }
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Emits a field setter that stores with Stfld. As in the property setter, a value-type
    /// declaring type is written through the pointer from Unbox, so the change lands in the boxed
    /// instance passed in.
    /// </summary>
    private static DynamicMethod CreateSetter(FieldInfo field, Type valueType)
    {
        Type declaringType = field.DeclaringType;
        Type fieldType = field.FieldType;
        DynamicMethod method = NewSetterMethod(field.Name, valueType);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(declaringType.IsValueType ? OpCodes.Unbox : OpCodes.Castclass, declaringType);
        il.Emit(OpCodes.Ldarg_1);
        if (fieldType != valueType && fieldType.IsValueType)
        {
            il.Emit(OpCodes.Unbox_Any, fieldType);
        }
        il.Emit(OpCodes.Stfld, field);
        il.Emit(OpCodes.Ret);
        return method;
    }

    /// <summary>
    /// Creates the getter shell: one CallState.drfo parameter, a valueType return, and a name
    /// formed from the member name plus a string-table suffix.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    private static DynamicMethod NewGetterMethod(string name, Type valueType)
    {
        return new DynamicMethod(name + StringTable2.Lookup(-2077882244), valueType, new Type[] { CallState.drfo }, typeof(DynamicMethodFactory).Module, true);
    }

    /// <summary>
    /// Creates the setter shell: CallState.drfo and valueType parameters, a void return, and a name
    /// formed from the member name plus a string-table suffix.
    /// </summary>
    [PlatformWarning("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", fjuk = "The constructor has been marked RequiresDynamicCode")]
    private static DynamicMethod NewSetterMethod(string name, Type valueType)
    {
        return new DynamicMethod(name + StringTable2.Lookup(-2077882257), typeof(void), new Type[] { CallState.drfo, valueType }, typeof(DynamicMethodFactory).Module, true);
    }

    /// <summary>
    /// Binds method to the delegate type T, and a null method gives null instead of throwing. T's
    /// signature must match the DynamicMethod's parameters and return type, or CreateDelegate
    /// throws.
    /// </summary>
    [return: ajn("method")]
    private static T CreateDelegate<T>(DynamicMethod method) where T : Delegate
    {
        return method != null ? (T)(object)method.CreateDelegate(typeof(T)) : null;
    }
}
