/*
 * Provides two separate helpers. The first XORs a string's UTF-8 bytes with a repeating int key.
 * The second scans an assembly's types for exactly one non-public, non-enum struct whose
 * non-public constructor, or whose single static factory method, matches a given parameter
 * signature. It returns a boxed default value of that struct. Both reflection entry points call a
 * shared core and differ only in the flag they pass. The core throws InvalidOperationException
 * when no type matches or when more than one does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal static class ByteHelper
{
    /// <summary>
    /// Deobfuscates the specified string using specified key
    /// </summary>
    /// <param name="text">String to deobfuscate</param>
    /// <param name="key">Key</param>
    /// <returns>Deobfuscated bytes array, or null if text is null or empty</returns>
    internal static byte[] XorEncodeSingle(string text, int key)
    {
        // Wraps the single key in a one-element array, so the shared loop XORs every byte with the
        // same value.
        var keys = new int[1];
        keys[0] = key;
        return XorEncode(text, keys);
    }

    /// <summary>
    /// Deobfuscates the specified string using specified key
    /// </summary>
    /// <param name="text">String to deobfuscate</param>
    /// <param name="key">Array with key bytes</param>
    /// <returns>Deobfuscated bytes array, or null if text is null or empty</returns>
    internal static byte[] XorEncode(string text, int[] key)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        // Non-ASCII characters expand to several UTF-8 bytes, so the result can be longer than the
        // string.
        var bytes = Encoding.UTF8.GetBytes(text);
        var result = new byte[bytes.Length];
        for (var index = 0; (index < bytes.Length); index++) {
            // Each byte is XORed with key[index % key.Length] and only the low 8 bits are kept.
            // For example, key {1, 2} and text "AB" (0x41, 0x42) give 0x40, 0x40. The key array
            // must not be empty, because the modulo by a zero length throws.
            result[index] = (byte)(bytes[index] ^ key[index % key.Length]);
        }
        return result;
    }

    internal static object FindInstance(Assembly assembly, Type[] parameterTypes, object[] parameterValues)
    {
        return FindInstanceCore(assembly, parameterTypes, parameterValues, false);
    }

    internal static object FindStaticInstance(Assembly assembly, Type[] parameterTypes, object[] parameterValues)
    {
        return FindInstanceCore(assembly, parameterTypes, parameterValues, true);
    }

    private static object FindInstanceCore(Assembly assembly, Type[] parameterTypes, object[] parameterValues, bool useFactoryMethod)
    {
        // Values are optional, but when given there must be one per parameter type. The check
        // reads parameterTypes.Length, so parameterTypes itself is always required.
        if ((parameterValues != null && parameterValues.Length != parameterTypes.Length))
        {
            throw new ArgumentOutOfRangeException("parameterValues");
        }
        Type[] types;
        var placeholderIndices = new List<int>();
        // Null entries in parameterTypes are placeholders that are filled with each candidate type
        // in turn, so a signature can include the struct being searched for. The caller's array is
        // overwritten in place.
        for (var index = 0; (index < parameterTypes.Length); index++) {
            if (parameterTypes[index] == null) {
                placeholderIndices.Add(index);
            }
        }
        object instance = null;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            // When some types fail to load, the partially loaded array is used instead. Its failed
            // slots are null, and the filter below skips them.
            types = exception.Types;
        }
        foreach (var type in types)
        {
            // Only non-public value types that are not enums are considered.
            if (!(type == null) && type.IsValueType && !type.IsEnum && !type.IsPublic) {
                foreach (var placeholderIndex in placeholderIndices)
                {
                    parameterTypes[placeholderIndex] = type;
                }
                MethodInfo[] methods;
                ConstructorInfo constructor;
                ParameterInfo[] parameters;
                if (useFactoryMethod)
                {
                    methods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic);
                    // In factory mode a type qualifies only if it declares exactly one non-public
                    // static method and that method returns the type itself.
                    if (methods.Length != 1 || methods[0].ReturnType != type)
                    {
                        continue;
                    }
                    parameters = methods[0].GetParameters();
                }
                else
                {
                    // Constructor mode asks reflection for a non-public instance constructor with
                    // exactly these parameter types, placeholders included.
                    constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, parameterTypes, null);
                    if (constructor == null)
                    {
                        continue;
                    }
                    parameters = constructor.GetParameters();
                }
                if (parameters.Length == parameterTypes.Length)
                {
                    var matches = true;
                    for (var index = 0; (index < parameters.Length); index++) {
                        // A parameter matches when its type is identical. When values were
                        // supplied, its declared default (RawDefaultValue) must also equal the
                        // supplied value.
                        if (parameterTypes[index] != parameters[index].ParameterType || (parameterValues != null && !object.Equals(parameters[index].RawDefaultValue, parameterValues[index]))) {
                            matches = false;
                            break;
                        }
                    }
                    if (matches)
                    {
                        // A second matching type makes the result ambiguous and throws at once.
                        if (instance != null)
                        {
                            throw new System.InvalidOperationException();
                        }
                        // The result is the zero-initialised default of the struct, read from a
                        // one-element array. Neither the constructor nor the factory method found
                        // above is invoked.
                        instance = Array.CreateInstance(type, 1).GetValue(0);
                    }
                }
            }
        }
        if (instance == null)
        {
            throw new System.InvalidOperationException();
        }
        return instance;
    }
}
