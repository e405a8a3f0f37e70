/*
 * Pads and sizes byte buffers. PadToEightBytes zero-pads data to a multiple of 8.
 * ComputeBufferSize derives a size of at least 1024 that is rounded to 32. ExtendBuffer grows data
 * to a requested size and fills the rest with seeded pseudo-random bytes.
 */
using System;

/// <summary>
/// Sizing and padding helpers for section buffers.
/// </summary>
internal static class BufferAlignment
{
    /// <summary>
    /// Returns the same array when its length is already a multiple of 8. Otherwise it returns a
    /// new zero-filled copy, so 13 bytes give a 16-byte array.
    /// </summary>
    public static byte[] PadToEightBytes(byte[] data)
    {
        long remainder = data.Length % 8;
        if (remainder == 0L)
        {
            return data;
        }
        byte[] padded = new byte[data.Length + (8 - remainder)];
        Array.Copy(data, padded, data.Length);
        return padded;
    }

    public static ulong RoundUpTo32(ulong value)
    {
        // Adds 31 and then clears the low five bits, so 33 gives 64 and 32 stays 32. Values within
        // 31 of ulong.MaxValue wrap around to small results.
        return (value + 32ul - 1ul) & ~31ul;
    }

    public static ulong ComputeBufferSize(ulong length)
    {
        // Rounds length up to a multiple of 8, doubles it, takes the ceiling of division by 239
        // and multiplies by 255. Length 1000 gives 2000, then 9, then 2295, which rounds up to
        // 2304. Length 100 gives 255 and is raised to 1024.
        ulong size = (((length + 8ul - 1ul) & ~7ul) * 2ul + 239ul - 1ul) / 239ul * 255ul;
        if (size < 1024ul)
        {
            size = 1024ul;
        }
        else
        {
            size = RoundUpTo32(size);
        }
        return size;
    }

    /// <summary>
    /// Returns data itself when it already has the requested size and throws when it is longer.
    /// Otherwise it copies data into a new array and fills the rest in 8-byte steps from a
    /// generator seeded with seed, so equal inputs give equal output.
    /// </summary>
    public static byte[] ExtendBuffer(byte[] data, ulong size, ulong seed)
    {
        if (data.Length == (long)size)
        {
            return data;
        }
        if ((ulong)data.Length > size)
        {
            throw new ArgumentOutOfRangeException();
        }
        MersenneTwister random = new MersenneTwister();
        random.Seed(seed);
        byte[] result = new byte[size];
        Array.Copy(data, result, data.Length);
        // A step is written only while it ends before size, so the tail stays zero. For example,
        // 10 bytes extended to 32 fill bytes 10 to 25 and leave bytes 26 to 31 zero.
        for (uint position = (uint)data.Length; position + 8u < size; position += 8u)
        {
            Array.Copy(BitConverter.GetBytes(random.Encode(position)), 0L, result, (long)position, 8L);
        }
        return result;
    }
}
