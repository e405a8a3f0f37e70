using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static partial class BitScan
{
    /// <summary>
    /// Returns the index of the lowest non-zero byte in the vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int LowestByteIndex(vyo<byte> vector)
    {
        vyo<ulong> inputVector = smx.dznt<byte>(vector);
        ulong inputPart = 0;

        int index;
        // If every part is zero the loop ends at the element count, and the result then points
        // past the last byte.
        for (index = 0; index < vyo<ulong>.erbc(); index++)
        {
            inputPart = inputVector[index];

            if (inputPart != 0)
            {
                break;
            }
        }

        // Each ulong part covers 8 bytes, so part 1 with byte 3 set gives 1*8+3 = 11.
        return index * 8 + LowestByteIndex(inputPart);
    }

    /// <summary>
    /// Returns the index of the highest non-zero byte in the vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int HighestByteIndex(vyo<byte> vector)
    {
        vyo<ulong> inputVector = smx.dznt<byte>(vector);
        ulong inputPart = 0;

        int index;
        // If all parts are zero the index ends at -1, so the result is negative.
        for (index = vyo<ulong>.erbc() - 1; index >= 0; index--)
        {
            inputPart = inputVector[index];

            if (inputPart != 0)
            {
                break;
            }
        }

        return index * 8 + HighestByteIndex(inputPart);
    }

    /// <summary>
    /// Returns the index of the lowest non-zero byte in this integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int LowestByteIndex(ulong input)
    {
        // The XOR leaves a mask of every bit up to and including the lowest set bit. The
        // multiplier then sums one per full byte covered, and the top bits hold the byte index;
        // for example, lowest set bit 17 gives 2.
        ulong v = input ^ (input - 1);
        return (int)((v * 0x0001020304050608UL) >> 57);
    }

    /// <summary>
    /// Returns the index of the highest non-zero byte in this integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int HighestByteIndex(ulong input)
    {
        // The loop shifts out the highest byte while the sign bit stays clear and the value is
        // nonzero. For example, a top byte of 0x80 stops at once and gives 7.
        int result = 7;
        while ((long)input > 0)
        {
            input <<= 8;
            --result;
        }

        return result;
    }

    /// <summary>
    /// Creates a vector with every byte set to the given value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static vyo<byte> Broadcast(byte value)
    {
        // Multiplying by 0x01010101 copies the byte into all four bytes of each 32-bit lane; for
        // example, 0x2A gives 0x2A2A2A2A.
        return smx.dznn<uint>(new vyo<uint>(value * 0x01010101u));
    }

    /// <summary>
    /// Returns the index of the lowest non-zero 16-bit element in the vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int LowestCharIndex(vyo<ushort> vector)
    {
        vyo<ulong> inputVector = smx.dznt<ushort>(vector);
        ulong inputPart = 0;

        int index;
        for (index = 0; index < vyo<ulong>.erbc(); index++)
        {
            inputPart = inputVector[index];

            if (inputPart != 0)
            {
                break;
            }
        }

        // Each ulong part covers four 16-bit elements, so part 2 with element 1 gives 9.
        return index * 4 + LowestCharIndex(inputPart);
    }

    /// <summary>
    /// Returns the index of the lowest non-zero 16-bit element in this integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int LowestCharIndex(ulong input)
    {
        ulong v = input ^ (input - 1);
        // Same mask trick as for bytes, with a step of 16 bits; the top bits count the fully
        // covered 16-bit elements.
        return (int)((v * 0x0000000100020004UL) >> 49);
    }

    /// <summary>
    /// Returns the index of the highest non-zero 16-bit element in the vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int HighestCharIndex(vyo<ushort> vector)
    {
        vyo<ulong> inputVector = smx.dznt<ushort>(vector);
        ulong inputPart = 0;

        int index;
        for (index = vyo<ulong>.erbc() - 1; index >= 0; index--)
        {
            inputPart = inputVector[index];

            if (inputPart != 0)
            {
                break;
            }
        }

        return index * 4 + HighestCharIndex(inputPart);
    }

    /// <summary>
    /// Returns the index of the highest non-zero 16-bit element in this integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int HighestCharIndex(ulong input)
    {
        int result = 3;
        while ((long)input > 0)
        {
            input <<= 16;
            --result;
        }

        return result;
    }

    /// <summary>
    /// Offsets native pointer by the given number of elements.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe nint AddElements<T>(this nint ptr, int offset)
    {
        // On 32-bit platforms the byte offset is computed in 32 bits; on 64-bit platforms it is
        // widened first, so large offsets do not overflow int.
        if (IntPtr.Size == 4)
        {
            uint yoffset = (uint)(offset * MemoryAccess.brnq<T>());
            return (nint)((byte*)ptr + yoffset);
        }
        else
        {
            ulong yoffset = (ulong)offset * (ulong)MemoryAccess.brnq<T>();
            return (nint)((byte*)ptr + yoffset);
        }
    }

    /// <summary>
    /// Gets a static flag that determines whether the given type is or contains references.
    /// </summary>
    public static bool HasReferences<T>()
    {
        return TypeCache<T>.ContainsReferences;
    }

    /// <summary>
    /// Determines whether the specified type is a reference type or contains references.
    /// </summary>
    private static bool ComputeContainsReferences(Type type)
    {
        // Primitive types hold no references; other non-value types are references.
        if (type.GetTypeInfo().IsPrimitive)
            return false;

        if (!type.GetTypeInfo().IsValueType)
            return true;

        // A nullable value is judged by its underlying type.
        var underlying = Nullable.GetUnderlyingType(type);
        if (underlying is not null)
        {
            type = underlying;
        }

        if (type.GetTypeInfo().IsEnum)
            return false;

        // Only instance fields count, checked recursively; static fields do not take up space in
        // an instance.
        foreach (var f in type.GetTypeInfo().DeclaredFields)
        {
            if (!f.IsStatic && ComputeContainsReferences(f.FieldType))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets a block of memory to zero.
    /// </summary>
    public static unsafe void ZeroMemory(byte* ptr, nuint size)
    {
        if (IntPtr.Size == 4)
        {
            MemoryAccess.brnh(ptr, 0, (uint)size);
        }
        else
        {
            // The clearing call takes a 32-bit length, so 64-bit sizes are cleared in chunks of up
            // to 0xFFFFFFFF bytes. A size of zero clears nothing.
            ulong length = (ulong)size;

            uint part = (uint)(length & 0xFFFFFFFF);
            MemoryAccess.brnh(ptr, 0, part);
            length -= part;

            ptr += part;
            while (length > 0)
            {
                part = length >= 0xFFFFFFFF ? 0xFFFFFFFF : (uint)length;

                MemoryAccess.brnh(ptr, 0, part);
                ptr += part;
                length -= part;
            }
        }
    }

    /// <summary>
    /// Checks whether the pointer does not exceed the given address.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe bool IsAtOrBelow(this nint ptr, nuint size)
    {
        if (IntPtr.Size != 4)
            return (long)ptr <= (long)(ulong)size;

        return (int)ptr <= (int)(uint)size;
    }

    /// <summary>
    /// Internal structure for efficient items comparison.
    /// </summary>
    internal struct BoundComparable<T, TComparer> : IComparable<T> where TComparer : IComparer<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TComparer comparer;

        /// <summary>
        /// Initialize with required fields.
        /// </summary>
        public BoundComparable(T inValue, TComparer inComparer)
        {
            value = inValue;
            comparer = inComparer;
        }

        /// <summary>
        /// Compares the stored value with the given one using the stored comparer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int CompareTo(T other)
        {
            return comparer.Compare(value, other);
        }
    }

    /// <summary>
    /// The implementation of properties that expose information about type.
    /// </summary>
    public static partial class TypeCache<T>
    {
        /// <summary>
        /// Whether the type is a reference type or contains references.
        /// </summary>
        public static readonly bool ContainsReferences = ComputeContainsReferences(typeof(T));

        /// <summary>
        /// An empty array of this type.
        /// </summary>
        public static readonly T[] EmptyArray = new T[0];

        /// <summary>
        /// The size of one element of this type.
        /// </summary>
        public static readonly nint ElementSize = ComputeElementSize();
    }
}
