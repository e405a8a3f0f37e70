/*
 * Finds, by reflection, exactly one non-public struct in the assembly of a given type whose
 * non-public constructor takes only long parameters whose defaults match GetDefaultArguments. It
 * keeps a default instance of that struct. Strings are turned into UTF-8 bytes XORed with a key,
 * and CompareWith hands a target, a flag and such bytes to that instance's Equals.
 * LocateNonPublicInstance must run before any of the Process or Compare calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal class SerializerBase<TSingleton> : LazySingleton<TSingleton> where TSingleton : class, new()
{
    protected object _cachedInstance;

    private Type[] CreateLongTypeArray(int count)
    {
        Type[] types = new Type[count];
        for (int i = 0; i < count; i++)
        {
            types[i] = typeof(long);
        }

        return types;
    }

    protected virtual long[] GetDefaultArguments()
    {
        return new long[0];
    }

    protected virtual void LocateNonPublicInstance<T>() where T : class
    {
        // With the base implementation's empty array, the lookup asks for a non-public constructor
        // with no parameters.
        long[] defaultArguments = GetDefaultArguments();
        Type[] parameterTypes = CreateLongTypeArray(defaultArguments.Length);
        IEnumerable<Type> types;
        try
        {
            types = GetAssemblyTypes(typeof(T));
        }
        catch (ReflectionTypeLoadException ex)
        {
            // If some types fail to load, the types that did load are still searched. ex.Types
            // holds null for the failed ones, and the loop skips those.
            types = ex.Types;
        }

        foreach (Type item in types)
        {
            if ((object)item == null || !item.IsValueType || item.IsEnum || item.IsPublic)
            {
                continue;
            }

            ConstructorInfo constructor = item.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, parameterTypes, null);
            if (constructor == null)
            {
                continue;
            }

            ParameterInfo[] parameters = constructor.GetParameters();
            bool matches = parameters.Length == parameterTypes.Length;
            if (matches)
            {
                for (int i = 0; i < parameterTypes.Length; i++)
                {
                    // Each parameter's RawDefaultValue is compared with the boxed long. A
                    // parameter with no default, or with a different default, ends the match.
                    if (!object.Equals(parameters[i].RawDefaultValue, defaultArguments[i]))
                    {
                        matches = false;
                    }
                }
            }

            if (matches)
            {
                // A second matching type is an error, so exactly one type may match.
                if (_cachedInstance != null)
                {
                    throw new InvalidOperationException();
                }

                // Creating a one-element array of the type and reading element 0 yields the
                // struct's default value without running any of its constructors.
                _cachedInstance = Array.CreateInstance(item, 1).GetValue(0);
            }
        }

        // Finding no match is also an error.
        if (_cachedInstance == null)
        {
            throw new InvalidOperationException();
        }
    }

    internal virtual void CompareWith<T>(T target, bool flag, byte[] data) where T : class
    {
        object[] arguments = new object[3] { target, flag, data };
        // Requires LocateNonPublicInstance to have set the instance first. Otherwise this call
        // throws NullReferenceException.
        _cachedInstance.Equals(arguments);
    }

    internal void ProcessString<T>(T target, bool flag, string text) where T : class
    {
        byte[] encoded = EncodeString(text);
        CompareWith(target, flag, encoded);
    }

    internal void ProcessText<T>(T target, bool flag, ProductDescriptor descriptor) where T : class
    {
        byte[] encoded = GetEncodedBytes(descriptor);
        CompareWith(target, flag, encoded);
    }

    internal byte[] GetEncodedBytes(ProductDescriptor descriptor)
    {
        return EncodeString(descriptor.GetEvaluationNotice());
    }

    internal virtual byte[] EncodeString(string text)
    {
        return XorEncode(75, text);
    }

    internal static byte[] EncodeWithKey(int key, ProductDescriptor descriptor)
    {
        return XorEncode(key, descriptor.GetEvaluationNotice());
    }

    internal static byte[] XorEncode(int key, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        for (int i = 0; i < bytes.Length; i++)
        {
            // Each byte is XORed with the low 8 bits of key. For example, with key 75 the byte
            // 0x41 becomes 0x0A, and applying the same key again restores 0x41.
            bytes[i] = (byte)(bytes[i] ^ key);
        }

        return bytes;
    }

    protected IEnumerable<Type> GetAssemblyTypes(Type type)
    {
        return type.Assembly.GetTypes();
    }
}
