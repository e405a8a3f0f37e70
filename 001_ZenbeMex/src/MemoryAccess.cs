/*
 * Inlined pointer helpers that reinterpret raw memory as a value of T for reading or writing, plus
 * two reference casts built on Unsafe. ReadValue and FetchValue have identical bodies, as do
 * WriteValue and Store. The caller must supply a pointer to at least sizeof(T) readable or
 * writable bytes that actually hold a T.
 */
using System.Runtime.CompilerServices;

internal static class MemoryAccess
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static T ReadValue<T>(void* source)
    {
        // Copies sizeof(T) bytes out of the source; for an int that means four bytes taken as one
        // value.
        return *(T*)source;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static T FetchValue<T>(void* source)
    {
        return *(T*)source;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static void WriteValue<T>(void* destination, T value)
    {
        *(T*)destination = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static void Store<T>(void* destination, T value)
    {
        *(T*)destination = value;
    }

    /// <summary>
    /// Takes the value by reference to avoid copying a large struct at the call, but the value is
    /// still copied into the destination.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static void WriteByRef<T>(void* destination, ref T value)
    {
        *(T*)destination = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public unsafe static void ReadInto<T>(ref T destination, void* source)
    {
        destination = *(T*)source;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public static void Initialize<T>(out T value)
    {
        value = default(T);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public static T As<T>(object value)
        where T : class
    {
        // Unsafe.As performs no runtime type check, so an object that is not a T is not rejected
        // here.
        return Unsafe.As<T>(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MarkerAttribute6]
    public static ref T AsReference<T>(in T value)
    {
        // Unsafe.AsRef turns the readonly in reference into a writable one, so writes through the
        // result change the caller's variable.
        return ref Unsafe.AsRef(value);
    }
}
