using System;

/// <summary>
/// Overwrites sensitive values in memory.
/// </summary>
internal static class MemoryWiper
{
    private static int zero;
    private static int sink;

    static MemoryWiper()
    {
    }

    public static void Wipe(ref byte value)
    {
        value = (byte)zero;
        sink = value;
    }

    public static void Wipe(ref int value)
    {
        value = zero;
        sink = value;
    }

    public static void Wipe(ref long value)
    {
        value = zero;
        sink = (int)value;
    }

    public static void Wipe(ref char value)
    {
        value = (char)zero;
        sink = value;
    }

    public static void ClearArray(Array array, int index, int length)
    {
        Array.Clear(array, index, length);
    }

    public static void ClearArray(Array array)
    {
        ClearArray(array, 0, array.GetLength(0));
    }
}
