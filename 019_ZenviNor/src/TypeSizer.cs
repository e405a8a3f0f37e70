using System;
using System.Reflection;

/// <summary>
/// Computes the in-memory size of types
/// </summary>
internal sealed class TypeSizer
{
    /// <summary>
    /// Gets the size of the given number of values of type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="length"></param>
    /// <returns></returns>
    public static ulong GetByteSize<T>(int length)
    {
        var size = GetTypeSize(typeof(T));
        // The product is computed in long, so it does not overflow; a negative length wraps to a
        // huge ulong.
        var val = (long)size * length;
        return (ulong)val;
    }

    public static int GetTypeSize(Type type)
    {
        // Primitives outside the known list make CalculatePrimitiveSize throw.
        if (type.IsPrimitive)
        {
            return CalculatePrimitiveSize(type);
        }

        if (type.IsArray)
        {
            // An array counts as one reference, not its elements.
            return IntPtr.Size;
        }

        var size = 0;
        // Field sizes are summed with no alignment padding, so a struct of byte and int gives 5.
        var members = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (var memb in members)
        {
            var itemType = memb.FieldType;
            if (itemType.IsPrimitive)
            {
                size += CalculatePrimitiveSize(itemType);
            }
            else if (itemType.IsValueType)
            {
                // Nested structs are added field by field, recursively.
                size += GetTypeSize(itemType);        // recursive call
            }
            else if (itemType.IsClass)
            {
                // Each reference field counts as one pointer: 4 or 8 bytes by process bitness.
                size += IntPtr.Size;
            }
        }

        return size;
    }

    private static int CalculatePrimitiveSize(Type type)
    {
        Type sourceType = type;

        if (sourceType == typeof(Boolean))
        {
            return 1;
        }

        if (sourceType == typeof(Byte))
        {
            return 1;
        }

        if (sourceType == typeof(SByte))
        {
            return 1;
        }

        if (type == typeof(Int16))
        {
            return 2;
        }

        if (type == typeof(UInt16))
        {
            return 2;
        }

        if (type == typeof(Int32))
        {
            return 4;
        }

        if (type == typeof(UInt32))
        {
            return 4;
        }

        if (type == typeof(Int64))
        {
            return 8;
        }

        if (type == typeof(UInt64))
        {
            return 8;
        }

        if (type == typeof(Single))
        {
            return 4;
        }

        if (type == typeof(Double))
        {
            return 8;
        }

        if (type == typeof(Char))
        {
            return 2;
        }

        // IntPtr and UIntPtr are primitive but not listed, so they reach this throw.
        throw new ArgumentException("Unknown primitive type");
    }
}
