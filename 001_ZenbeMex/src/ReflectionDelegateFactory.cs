/*
 * Builds delegates that construct objects, add to collections and read or write properties and
 * fields. Most are closures over reflection metadata resolved once and used on each call through
 * Invoke, GetValue or SetValue. The collection and dictionary factories instead bind a resolved
 * create method directly with CreateDelegate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal sealed class ReflectionDelegateFactory : ReflectionFactory
{
    [LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    [ResourceKey("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    public ReflectionDelegateFactory()
    {
    }

    [Metadata("Trimming", "IL2067:Target parameter argument does not satisfy 'DynamicallyAccessedMembersAttribute' in call to target method. The parameter of method does not have matching annotations.",
        Label = "The constructor has been marked RequiresUnreferencedCode")]
    public override System.Func<object> CreateConstructorFactory(System.Type type, System.Reflection.ConstructorInfo constructor)
    {
        // Abstract types get no factory; without a constructor, only value types get one, which
        // creates their default instance through Activator.
        if (type.IsAbstract)
            return null;

        if (constructor == null)
        {
            if (type.IsValueType)
                return delegate() { return Activator.CreateInstance(type); };

            return null;
        }

        // Exceptions thrown by the constructor reach the caller wrapped in
        // TargetInvocationException, as Invoke wraps them.
        return delegate() { return constructor.Invoke(null); };
    }

    public override System.Func<object[], T> CreateConstructorFactory<T>(System.Reflection.ConstructorInfo constructor)
    {
        // Only the first nArgs entries of args are copied, so extra entries are ignored and a
        // shorter array throws IndexOutOfRangeException at call time; for a 2-parameter
        // constructor, args [a, b, c] passes [a, b].
        int nArgs = constructor.GetParameters().Length;

        return delegate(object[] args)
        {
            object[] activatorArgs = new object[nArgs];
            for (int i = 0; i < nArgs; i++)
                activatorArgs[i] = args[i];

            try
            {
                return (T)constructor.Invoke(activatorArgs);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Rethrows the constructor's own exception instead of the reflection wrapper, or
                // the wrapper if it has no inner exception.
                throw ex.InnerException ?? ex;
            }
        };
    }

    public override DelegateFactories.Factory<T, TArg0, TArg1, TArg2, TArg3> CreateConstructorDelegate4<T, TArg0, TArg1, TArg2, TArg3>(System.Reflection.ConstructorInfo constructor)
    {
        // The parameter count is fixed when the delegate is built; a 2-parameter constructor
        // receives arg0 and arg1 and ignores the rest, while more than 4 parameters throws
        // InvalidOperationException on every call. Unlike the array version, constructor
        // exceptions stay wrapped.
        int nArgs = constructor.GetParameters().Length;

        return delegate(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            object[] args = new object[nArgs];
            for (int i = 0; i < nArgs; i++)
            {
                switch (i)
                {
                    case 0:
                        args[0] = arg0;
                        break;
                    case 1:
                        args[1] = arg1;
                        break;
                    case 2:
                        args[2] = arg2;
                        break;
                    case 3:
                        args[3] = arg3;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            return (T)constructor.Invoke(args);
        };
    }

    public override System.Action<TCollection, object> CreateCollectionAdder<[OpaqueReference(ReferenceHandle.PublicMethods)] TCollection>()
    {
        Type collectionType = typeof(TCollection);
        _ = DelegateFactories.Instance;
        // Tries the first name, then the second; if neither exists, method is null and the failure
        // appears only when the delegate is called.
        System.Reflection.MethodInfo method = collectionType.GetMethod(StringTable.GetString(1246175810)) ?? collectionType.GetMethod(StringTable.GetString(1246175807));

        return delegate(TCollection collection, object value)
        {
            // Each call allocates a one-element argument array around value.
            method.Invoke(collection, new object[] { value });
        };
    }

    [Metadata("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Label = "The constructor has been marked RequiresUnreferencedCode")]
    [Metadata("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Label = "The constructor has been marked RequiresDynamicCode")]
    public override System.Func<System.Collections.Generic.IEnumerable<TElement>, TCollection> CreateEnumerableFactory<TCollection, TElement>()
    {
        // The create method is resolved and bound once; CreateDelegate throws ArgumentException if
        // its signature does not fit the Func type.
        return (System.Func<System.Collections.Generic.IEnumerable<TElement>, TCollection>)ImmutableTypeResolver.GetCreateMethod(typeof(TCollection), typeof(TElement)).CreateDelegate(typeof(System.Func<System.Collections.Generic.IEnumerable<TElement>, TCollection>));
    }

    [Metadata("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Label = "The constructor has been marked RequiresUnreferencedCode")]
    [Metadata("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Label = "The constructor has been marked RequiresDynamicCode")]
    public override System.Func<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, TCollection> CreateDictionaryFactory<TCollection, TKey, TValue>()
    {
        // Same binding as the enumerable factory, with key and value types used for the lookup.
        return (System.Func<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, TCollection>)ImmutableTypeResolver.GetCreateMethod(typeof(TCollection), typeof(TKey), typeof(TValue)).CreateDelegate(typeof(System.Func<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, TCollection>));
    }

    public override System.Func<object, TProperty> CreatePropertyGetter<TProperty>(PropertyInfo propertyInfo)
    {
        // A write-only property has a null getter, which surfaces as NullReferenceException when
        // the delegate runs.
        MethodInfo getMethod = propertyInfo.GetMethod;

        return delegate(object target)
         {
             // Unboxing needs an exact type match: an int property read with TProperty long throws
             // InvalidCastException.
             return (TProperty)getMethod.Invoke(target, null);
         };
    }

    public override System.Action<object, TProperty> CreatePropertySetter<TProperty>(PropertyInfo propertyInfo)
    {
        MethodInfo setMethod = propertyInfo.SetMethod;

        return delegate(object target, TProperty value)
         {
             // Invoke rejects a value the setter parameter cannot accept; a read-only property
             // leaves setMethod null, which fails on call.
             setMethod.Invoke(target, new object[] { value });
         };
    }

    public override System.Func<object, TProperty> CreateFieldGetter<TProperty>(FieldInfo fieldInfo)
    {
        return delegate(object target)
        {
            // For static fields, GetValue and SetValue ignore target.
            return (TProperty)fieldInfo.GetValue(target);
        };
    }

    public override System.Action<object, TProperty> CreateFieldSetter<TProperty>(FieldInfo fieldInfo)
    {
        return delegate(object target, TProperty value)
        {
            fieldInfo.SetValue(target, value);
        };
    }
}
