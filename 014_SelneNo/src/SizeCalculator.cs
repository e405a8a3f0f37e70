/*
 * Estimates byte sizes by reflection. Primitives come from a fixed table, and arrays and
 * class-typed fields count as one pointer. Other types are the sum of their instance fields,
 * recursing into value-type fields without adding padding.
 */
using System;
using System.Reflection;

internal sealed class SizeCalculator
{
    public static ulong SizeOf<T>(int elementCount)
    {
        int typeSize = GetTypeSize(typeof(T));
        // Multiplying as long avoids int overflow: 8 bytes times 400,000,000 elements is 3.2
        // billion.
        long bytesPerElement = typeSize;
        long count = elementCount;
        return (ulong)(bytesPerElement * count);
    }

    public static int GetTypeSize(Type type)
    {
        if (type.IsPrimitive)
        {
            return GetPrimitiveSize(type);
        }

        if (type.IsArray)
        {
            return IntPtr.Size;
        }

        var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        int size = 0;
        // A struct with a byte and an int counts as 5 bytes. Interface-typed fields are neither
        // value types nor classes and add 0.
        foreach (var field in fields)
        {
            Type fieldType = field.FieldType;
            if (fieldType.IsPrimitive)
            {
                size += GetPrimitiveSize(fieldType);
                continue;
            }
            if (fieldType.IsValueType)
            {
                size += GetTypeSize(fieldType);
                continue;
            }
            if (fieldType.IsClass)
            {
                size += IntPtr.Size;
            }
        }
        return size;
    }

    private static int GetPrimitiveSize(Type type)
    {
        if (type == typeof(bool)) return 1;
        if (type == typeof(byte)) return 1;
        if (type == typeof(sbyte)) return 1;
        if (type == typeof(short)) return 2;
        if (type == typeof(ushort)) return 2;
        if (type == typeof(int)) return 4;
        if (type == typeof(uint)) return 4;
        if (type == typeof(long)) return 8;
        if (type == typeof(ulong)) return 8;
        if (type == typeof(float)) return 4;
        if (type == typeof(double)) return 8;
        if (type == typeof(char)) return 2;
        // IntPtr and UIntPtr are primitive but not listed, so they reach this throw.
        throw new ArgumentException(StringDecoder.DecodeString(312913529));
    }
}
