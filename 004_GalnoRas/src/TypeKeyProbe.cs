/*
 * The static initializer turns a string from KeyProvider3 into UTF-8 bytes and XORs each byte. It
 * then scans the HTML library's assembly for a non-public, non-enum struct whose only declared
 * non-public static method takes (float, int, float, string, string, string, float, bool) and
 * returns float. A default instance of that struct is kept. Verify calls its Equals with the
 * value, the flag and the byte array packed into an object array. No match, or more than one,
 * makes type initialization throw.
 */
using System;
using System.Reflection;
using System.Text;

#pragma warning disable
internal static class TypeKeyProbe
{
    private static readonly object probe;

    private static readonly byte[] keyBytes = Encoding.UTF8.GetBytes(new KeyProvider3().bgor());

    static TypeKeyProbe()
    {
        for (int i = 0; i < keyBytes.Length; i++)
        {
            // Only the low eight bits survive the byte cast, so each byte is in effect XORed with
            // 0xA1.
            keyBytes[i] = (byte)(keyBytes[i] ^ 0x1A1);
        }

        Type[] types = null;
        try
        {
            types = typeof(Aspose.Html.HTMLDocument).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            // When some types fail to load, the exception still lists the loaded ones, with nulls
            // for failures; the null test below skips those entries.
            types = ex.Types;
        }

        foreach (var type in types)
        {
            if ((type is object) && (type.IsValueType) && (!type.IsEnum) && (!type.IsPublic))
            {
                Type[] expected = new Type[] { typeof(float), typeof(int), typeof(float), typeof(string), typeof(string), typeof(string), typeof(float), typeof(bool) };
                var mi = type.GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
                if ((mi.Length == 1) && (mi[0].GetParameters().Length == expected.Length))
                {
                    bool shouldSkip = false;

                    var parameters = mi[0].GetParameters();
                    for (var i = 0; i < parameters.Length; i++)
                    {
                        if (expected[i] != parameters[i].ParameterType)
                        {
                            shouldSkip = true;
                            break;
                        }
                    }

                    if (!shouldSkip && mi[0].ReturnType == typeof(float))
                    {
                        // A second matching type throws, so the match must be unique in the
                        // assembly.
                        if (probe != null)
                            throw new InvalidOperationException();

                        // Array.CreateInstance with length 1 gives a boxed default value of the
                        // struct without calling any constructor.
                        probe = Array.CreateInstance(type, 1).GetValue(0);
                    }
                }
            }
        }

        if (probe == null)
            throw new InvalidOperationException();
    }

    internal static void Verify(object value, bool flag)
    {
        object[] parameters = new object[] { value, flag, keyBytes };
        // The Equals result is discarded; only the call itself matters.
        probe.Equals(parameters);
    }
}
