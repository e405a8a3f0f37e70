/*
 * Holds two unrelated helpers: an XOR byte encoder over UTF-8 text and a reflection search that
 * yields a default instance of a non-public struct in an assembly. EncodeWithKey forwards to
 * XorEncode with a one-element key array, while CreateInstance and CreateStaticInstance both
 * forward to FindInstance and differ only in matching a non-public constructor or a lone
 * non-public static method. FindInstance returns a boxed default of the single matching type, or a
 * plain new object when nothing or more than one type matches.
 */
using System.Reflection;

/// <summary>
/// Represents a collection of helper methods for byte encoding and for reflection over non-public value types.
/// </summary>
internal static class ReflectionHelper2
{
    /// <summary>
    /// Gets the byte-array of the given string encoded with the given single key.
    /// </summary>
    internal static byte[] EncodeWithKey(string text, int key)
    {
        return XorEncode(text, new int[] {key});
    }

    /// <summary>
    /// Gets the byte-array of the given string encoded with the given keys variations.
    /// </summary>
    internal static byte[] XorEncode(string text, int[] keys)
    {
        // Null or empty text yields an empty array without reading keys; otherwise keys must be
        // non-empty, since a zero length makes the modulo below throw DivideByZeroException.
        if (string.IsNullOrEmpty(text))
        {
            return new byte[0];
        }

        var stringBytesArray = System.Text.Encoding.UTF8.GetBytes(text);
        var rv = new byte[stringBytesArray.Length];
        for (var i = 0; i < stringBytesArray.Length; i++)
        {
            // Keys cycle over the bytes: with keys {1, 2} and bytes {10, 11, 12} the output is 11,
            // 9, 13; the byte cast keeps only the low eight bits, so a key above 255 acts as its
            // low byte.
            rv[i] = (byte)(stringBytesArray[i] ^ keys[i % keys.Length]);
        }

        return rv;
    }

    /// <summary>
    /// Finds an instance for a non-public value type having a matching non-public constructor.
    /// </summary>
    internal static object CreateInstance(System.Reflection.Assembly assembly, System.Type[] parameterTypes, object[] parameterValues)
    {
        return FindInstance(assembly, parameterTypes, parameterValues, false);
    }

    /// <summary>
    /// Finds an instance for a non-public value type having a single matching static factory method.
    /// </summary>
    internal static object CreateStaticInstance(System.Reflection.Assembly assembly, System.Type[] parameterTypes, object[] parameterValues)
    {
        return FindInstance(assembly, parameterTypes, parameterValues, true);
    }

    /// <summary>
    /// Gets a default value for a matching <c>struct</c> type or an empty object.
    /// </summary>
    private static object FindInstance(System.Reflection.Assembly assembly,
    System.Type[] parameterTypes, object[] parameterValues, bool useStaticMethod)
    {
        // parameterValues is optional, but when given it must pair one value with each entry of
        // parameterTypes, which itself must not be null.
        if (parameterValues != null && parameterValues.Length != parameterTypes.Length)
        {
            throw new System.ArgumentOutOfRangeException("parameterValues");
        }

        // Indices of null entries in parameterTypes are collected as placeholders that stand for
        // the candidate type itself.
        var rv = new System.Collections.Generic.List<int>();
        for (var i = 0; i < parameterTypes.Length; i++)
        {
            if (parameterTypes[i] == null)
            {
                rv.Add(i);
            }
        }

        object vp = null;
        System.Type[] types;
        try
        {
            // When some types fail to load, the exception's partial list is used instead; its null
            // entries are skipped in the loop.
            types = assembly.GetTypes();
        }
        catch (System.Reflection.ReflectionTypeLoadException e)
        {
            types = e.Types;
        }

        foreach (var typeToCheck in types)
        {
            if (typeToCheck == null)
            {
                continue;
            }

            if (typeToCheck.IsValueType && !typeToCheck.IsEnum && !typeToCheck.IsPublic)
            {
                foreach (var idx in rv)
                {
                    // Placeholders are written into the caller's array with each candidate's type,
                    // so after the call those slots hold the last candidate examined.
                    parameterTypes[idx] = typeToCheck;
                }

                ConstructorInfo constructor = null;
                MethodInfo[] method = null;
                if (useStaticMethod)
                {
                    // Static mode needs exactly one declared non-public static method, and it must
                    // return the candidate type.
                    method = typeToCheck.GetMethods(
                    BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic);
                    if (method.Length != 1 || method[0].ReturnType != typeToCheck)
                    {
                        continue;
                    }
                }
                else
                {
                    constructor = typeToCheck.GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    parameterTypes, null);
                    if (constructor == null)
                    {
                        continue;
                    }
                }

                ParameterInfo[] pi = default;
                if (useStaticMethod)
                {
                    pi = method[0].GetParameters();
                }
                else
                {
                    pi = constructor.GetParameters();
                }

                if (pi.Length == parameterTypes.Length)
                {
                    var match = true;
                    for (var i = 0; i < pi.Length; i++)
                    {
                        // Parameter types must match exactly, and when values are supplied each
                        // must equal the parameter's declared RawDefaultValue under object.Equals;
                        // the values are compared, never passed to the member.
                        if (parameterTypes[i] != pi[i].ParameterType ||
                        (parameterValues != null && !object.Equals(pi[i].RawDefaultValue, parameterValues[i])))
                        {
                            match = false;
                            break;
                        }
                    }

                    if (match)
                    {
                        // A second match replaces the result with a plain object, and further
                        // matches keep it so, so a struct instance survives only when exactly one
                        // type matches.
                        if (vp != null)
                        {
                            vp = new object();
                        }
                        else
                        {
                            // A one-element array of the type gives its boxed default value
                            // without invoking the matched constructor or method.
                            vp = System.Array.CreateInstance(typeToCheck, 1).GetValue(0);
                        }
                    }
                }
            }
        }

        if (vp == null)
        {
            vp = new object();
        }

        return vp;
    }
}
