/*
 * Finds the single non-public, non-enum value type in an assembly that has a given signature, and
 * returns a default boxed instance of it. The signature is that of its non-public constructor, or
 * of its only non-public static method that returns the type. Null entries in the wanted
 * parameter-type array are placeholders, filled with each candidate type, so a signature can name
 * the type being sought. Optional expected values are matched against parameter default values. No
 * match throws InvalidOperationException, and so does more than one match on the object[] path.
 * Strings can also be XOR-encoded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal static class ReflectionHelper
{
    internal static byte[] XorEncodeWithKey(string a, int b)
    {
        int[] keys = new int[] { b };
        byte[] result = XorEncode(a, keys);
        return result;
    }

    /// <summary>
    /// Null or empty input returns null, not an empty array. The key repeats over the UTF-8 bytes:
    /// key {7, 1} on "AB" (0x41, 0x42) gives 0x46, 0x43. An empty key array makes i % 0 throw
    /// DivideByZeroException.
    /// </summary>
    internal static byte[] XorEncode(string a, int[] b)
    {
        if (string.IsNullOrEmpty(a))
        {
            return null;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(a);
        byte[] buffer = new byte[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            buffer[i] = (byte)(bytes[i] ^ b[i % b.Length]);
        }
        return buffer;
    }

    internal static object FindValueTypeInstance(Assembly a, Type[] b, object[] c)
    {
        object result = FindInstance(a, b, c, false);
        return result;
    }

    internal static object FindValueTypeInstanceFromLongs(Assembly a, Type[] b, long[] c)
    {
        object result = FindInstance(a, b, c, false);
        return result;
    }

    internal static object FindStaticValueTypeInstance(Assembly a, Type[] b, object[] c)
    {
        object result = FindInstance(a, b, c, true);
        return result;
    }

    private static object FindInstance(Assembly a, Type[] b, object[] c, bool d)
    {
        // Expected values, when given, must line up one-to-one with the parameter types.
        if ((c != null) && (c.Length != b.Length))
        {
            throw new ArgumentOutOfRangeException("parameterValues");
        }
        // The placeholder slots are found once, before b is written, so the same slots are
        // refilled for each candidate. b is the caller's array and is changed in place.
        List<int> placeholderIndexes = GetPlaceholderIndexes(b);
        object result = null;
        Type[] typeArray = GetLoadableTypes(a);
        for (int i = 0; i < typeArray.Length; i++)
        {
            Type t = typeArray[i];
            // A partial load can leave nulls in the type array, hence the null check.
            if ((((t != null) && t.IsValueType) && !t.IsEnum) && !t.IsPublic)
            {
                foreach (int local in placeholderIndexes)
                {
                    b[local] = t;
                }
                ParameterInfo[] parameters = GetFactoryParameters(b, d, t);
                if ((parameters != null) && (parameters.Length == b.Length))
                {
                    bool flag = true;
                    for (int j = 0; j < parameters.Length; j++)
                    {
                        // A parameter matches only with the exact type and, when values were
                        // given, a default value that object.Equals finds equal.
                        if ((b[j] != parameters[j].ParameterType) || ((c != null) && !object.Equals(parameters[j].RawDefaultValue, c[j])))
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag)
                    {
                        // The scan goes on past a match, so a second matching type is reported as
                        // ambiguous.
                        if (result != null)
                        {
                            throw new InvalidOperationException();
                        }
                        // An element of a new one-element array is t's zero-initialised value,
                        // returned boxed, so no constructor runs.
                        result = Array.CreateInstance(t, 1).GetValue(0);
                    }
                }
            }
        }
        if (result == null)
        {
            throw new InvalidOperationException();
        }
        return result;
    }

    private static object FindInstance(Assembly a, Type[] b, long[] c, bool d)
    {
        // Unlike the object[] overload, c gets no length check and the first match ends the
        // search, so ambiguity isn't detected.
        List<int> placeholderIndexes = GetPlaceholderIndexes(b);
        object result = null;
        Type[] typeArray = GetLoadableTypes(a);
        for (int i = 0; i < typeArray.Length; i++)
        {
            Type t = typeArray[i];
            if ((((t != null) && t.IsValueType) && !t.IsEnum) && !t.IsPublic)
            {
                foreach (int local in placeholderIndexes)
                {
                    b[local] = t;
                }
                ParameterInfo[] parameters = GetFactoryParameters(b, d, t);
                if ((parameters != null) && (parameters.Length == b.Length))
                {
                    bool flag = true;
                    for (int j = 0; j < parameters.Length; j++)
                    {
                        // c[j] is boxed as a long, so object.Equals matches only a default value
                        // that is itself a long of the same value.
                        if ((b[j] != parameters[j].ParameterType) || ((c != null) && !object.Equals(parameters[j].RawDefaultValue, c[j])))
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        if (result != null)
                        {
                            throw new InvalidOperationException();
                        }
                        result = Array.CreateInstance(t, 1).GetValue(0);
                        break;
                    }
                }
            }
        }
        if (result == null)
        {
            throw new InvalidOperationException();
        }
        return result;
    }

    private static System.Type[] GetLoadableTypes(Assembly a)
    {
        System.Type[] result = null;
        try
        {
            result = a.GetTypes();
        }
        catch (ReflectionTypeLoadException loadException)
        {
            // In a partial load, Types holds null for each type that failed; the callers skip
            // those.
            result = loadException.Types;
        }
        return result;
    }

    private static List<int> GetPlaceholderIndexes(System.Type[] a)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == null)
            {
                list.Add(i);
            }
        }
        return list;
    }

    private static ParameterInfo[] GetFactoryParameters(System.Type[] a, bool b, System.Type c)
    {
        ParameterInfo[] parameters;
        if (b)
        {
            // A type is accepted only if it declares exactly one non-public static method and that
            // method returns the type itself.
            MethodInfo[] methods = c.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if ((methods.Length == 1) && (methods[0].ReturnType == c))
            {
                parameters = methods[0].GetParameters();
            }
            else
            {
                return null;
            }
        }
        else
        {
            // Looks for a non-public constructor whose parameter types equal a, with the
            // placeholders already filled in.
            ConstructorInfo constructor = c.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, a, null);

            if (constructor != null)
            {
                parameters = constructor.GetParameters();
            }
            else
            {
                return null;
            }
        }
        return parameters;
    }
}
