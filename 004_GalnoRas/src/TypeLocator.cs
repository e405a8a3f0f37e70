/*
 * Uses reflection over the assembly that holds T to find the one non-public struct with exactly
 * one declared static non-public method that takes float, int, float, three strings, float and
 * bool and returns float. A default instance of that struct is stored in _cachedInstance. The
 * lookup throws InvalidOperationException when no struct or more than one struct matches.
 * EncodeString passes its input and a fixed key to XorEncode.
 */
using System;
using System.Diagnostics;
using System.Reflection;

[DebuggerNonUserCode]
internal sealed class TypeLocator : SerializerBase<TypeLocator>
{
    protected override void LocateNonPublicInstance<T>()
    {
        int i;
        System.Collections.Generic.IEnumerable<Type> enumerable = null;
        try
        {
            var types = GetAssemblyTypes(typeof(T));
            enumerable = types;
        }
        catch (ReflectionTypeLoadException ex)
        {
            // When some types fail to load, the exception still lists the loadable ones and gives
            // null entries for the rest, which the loop skips.
            var types = ex.Types;
            enumerable = types;
        }
        foreach (Type type in enumerable)
        {
            if (type != (Type)null && type.IsValueType && !type.IsEnum && !type.IsPublic)
            {
                Type[] array = new Type[]
                {
                    typeof(float),
                    typeof(int),
                    typeof(float),
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(float),
                    typeof(bool)
                };
                MethodInfo[] methods = type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (methods.Length == 1)
                {
                    ParameterInfo[] parameters = methods[0].GetParameters();
                    if (parameters.Length == array.Length)
                    {
                        bool flag = true;
                        for (i = 0; i < parameters.Length; i++)
                        {
                            if (array[i] != parameters[i].ParameterType)
                            {
                                flag = false;
                                break;
                            }
                        }
                        if (flag && !(methods[0].ReturnType != typeof(float)))
                        {
                            // A second match would make the choice ambiguous, so it throws instead
                            // of replacing the first.
                            if (_cachedInstance != null)
                            {
                                throw new InvalidOperationException();
                            }
                            // Reading element 0 of a one-element array yields a boxed default
                            // value of the struct without calling any constructor.
                            _cachedInstance = Array.CreateInstance(type, 1).GetValue(0);
                        }
                    }
                }
            }
        }
        if (_cachedInstance == null)
        {
            throw new InvalidOperationException();
        }
    }

    internal override byte[] EncodeString(string value)
    {
        int key = 417;
        string name = value;
        return XorEncode(key, name);
    }
}
