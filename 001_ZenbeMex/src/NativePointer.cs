/// <summary>
/// Wraps a raw pointer-sized value built from integers, which converts back to nint or void*.
/// Multiplication chooses 32- or 64-bit arithmetic from the current pointer size.
/// </summary>
internal struct NativePointer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly unsafe void* pointer;

    private unsafe NativePointer(uint value)
    {
        pointer = (void*)value;
    }

    private unsafe NativePointer(ulong value)
    {
        pointer = (void*)value;
    }

    public static implicit operator NativePointer(uint value)
    {
        return new NativePointer(value);
    }

    public static unsafe implicit operator nint(NativePointer value)
    {
        return (nint)value.pointer;
    }

    /// <summary>
    /// The int goes through uint, so -1 becomes 4294967295 instead of a sign-extended value in a
    /// 64-bit process.
    /// </summary>
    public static explicit operator NativePointer(int value)
    {
        return new NativePointer((uint)value);
    }

    public static unsafe explicit operator void*(NativePointer value)
    {
        return value.pointer;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static unsafe NativePointer operator *(NativePointer left, NativePointer right)
    {
        // In a 32-bit process both operands are read as uint. Otherwise ulong is used, and either
        // way 3 times 4 gives 12.
        if ((nint)4 == sizeof(void*))
        {
            return new NativePointer((uint)left.pointer * (uint)right.pointer);
        }
        return new NativePointer((ulong)left.pointer * (ulong)right.pointer);
    }
}
