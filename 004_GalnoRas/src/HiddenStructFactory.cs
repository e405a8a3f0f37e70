/*
 * Finds, by reflection, the one non-public, non-enum value type in the given type's assembly whose
 * non-public constructor takes four longs with parameter default values equal to four sums built
 * from the supplied array. It returns a zero-initialized boxed instance of that type. It throws
 * InvalidOperationException when no type matches or when more than one does.
 */
using System;
using System.Reflection;

internal sealed class HiddenStructFactory
{
    private static byte[] content;
    private static readonly object locker = new object();

    private static object CreateInstanceHidden(Type type, long[] hwnd)
    {
        // The array needs at least eight elements; each target is the sum of two neighbours, e.g.
        // elements 0 and 1 give the first target.
        long key = hwnd[0] + hwnd[1], iv = hwnd[2] + hwnd[3], salt = hwnd[4] + hwnd[5], password = hwnd[6] + hwnd[7];
        Type[] types = new Type[] { typeof(long), typeof(long), typeof(long), typeof(long) };
        Type[] allTypes;
        try
        {
            allTypes = type.Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // When some types fail to load, the exception's partial array is used; its failed
            // entries are null, hence the null check below.
            allTypes = e.Types;
        }
        object instance = null;
        foreach (Type definedType in allTypes)
        {
            if (definedType != null)
            {
                if (definedType.IsValueType && !definedType.IsEnum && !definedType.IsPublic)
                {
                    var constructor = definedType.GetConstructor(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, types, null);
                    if (constructor != null)
                    {
                        var parameters = constructor.GetParameters();
                        // RawDefaultValue is compared through object.Equals, so a default only
                        // matches when it is stored as a long of the same value.
                        if (parameters.Length == types.Length && Equals(parameters[0].RawDefaultValue, key) &&
                            Equals(parameters[1].RawDefaultValue, iv) && Equals(parameters[2].RawDefaultValue, salt) &&
                            Equals(parameters[3].RawDefaultValue, password))
                        {
                            // A second match throws, so the returned type is unique.
                            if (instance != null)
                            {
                                throw new InvalidOperationException();
                            }
                            // Reading the element of a new one-element array gives the default
                            // boxed value without running any constructor.
                            instance = Array.CreateInstance(definedType, 1).GetValue(0);
                        }
                    }
                }
            }
        }
        if (instance == null)
        {
            throw new InvalidOperationException();
        }
        return instance;
    }
}
