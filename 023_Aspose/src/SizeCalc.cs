/*
 * Estimates byte sizes of types by reflection. Primitives come from a fixed table, arrays and
 * class-typed fields count as IntPtr.Size, and other types are the sum of their instance fields,
 * recursing into value types. TotalSize multiplies that size by a count.
 */
using System;
using System.Reflection;

internal sealed class SizeCalc
{
    /// <summary>
    /// Multiplies in long before the cast to ulong, so a large count does not overflow.
    /// </summary>
    public static ulong TotalSize<T>(int count)
    {
        return (ulong)((long)SizeOf(typeof(T)) * count);
    }

    public static int SizeOf(global::System.Type type)
    {
        if (type.IsPrimitive) return PrimitiveSize(type);
        if (type.IsArray) return IntPtr.Size;

        int res = 0;

        // Fields are summed with no padding, so a struct holding a byte and an int gives 1 + 4 =
        // 5. An enum counts as its single instance field of the underlying type.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            global::System.Type ft = field.FieldType;

            if (ft.IsPrimitive)
                res += PrimitiveSize(ft);
            else if (ft.IsValueType)
                res += SizeOf(ft);
            else if (ft.IsClass)
                res += IntPtr.Size;
        }

        return res;
    }

    static int PrimitiveSize(global::System.Type type)
    {
        if (type == typeof(bool)) return sizeof(bool);
        if (type == typeof(byte)) return sizeof(byte);
        if (type == typeof(sbyte)) return sizeof(sbyte);
        if (type == typeof(short)) return sizeof(short);
        if (type == typeof(ushort)) return sizeof(ushort);
        if (type == typeof(int)) return sizeof(int);
        if (type == typeof(uint)) return sizeof(uint);
        if (type == typeof(long)) return sizeof(long);
        if (type == typeof(ulong)) return sizeof(ulong);
        if (type == typeof(float)) return sizeof(float);
        if (type == typeof(double)) return sizeof(double);
        if (type == typeof(char)) return sizeof(char);

        // Primitive types missing from the table, such as IntPtr and UIntPtr, reach this line and
        // throw.
        throw new ArgumentException(ResourceStrings.GetString(-1405842343));
    }
}
