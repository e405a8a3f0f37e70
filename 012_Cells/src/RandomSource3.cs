/*
 * A Random that takes every draw from a generator, combining the generator's bytes into ints,
 * longs and doubles. Create and FromKey build one over a hasher named by the upper-cased key. That
 * hasher can be seeded from an atomically increasing timestamp counter and from bytes of a shared
 * instance over RandomFiller. The static GetBytes and NextByteArray also draw from the shared
 * instance.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal class RandomSource3 : Random
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly HeaderBlock4 generator;

    /// <summary>
    /// Seed 0 only satisfies the base constructor, because the overridden draws below go through
    /// generator.
    /// </summary>
    public RandomSource3(HeaderBlock4 generator) : base(0)
    {
        this.generator = generator;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static long _seed = TimestampGenerator.NextTimestamp();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly RandomSource3 Generator = new RandomSource3(new RandomFiller());

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly double TwoPow64 = Math.Pow(2d, 64d);

    private static long NextSeed()
    {
        // Atomic, so concurrent hasher creations get distinct seeds.
        return Interlocked.Increment(ref _seed);
    }

    private static RandomSource3 SharedRng()
    {
        return Generator;
    }

    private static Hasher CreateHasher(string hashName, bool useRandomSeed)
    {
        var cipher = Decryptor.GetCipher(hashName);
        if (cipher == null) { return null; }

        var impl = new Hasher(cipher);

        if (useRandomSeed)
        {
            impl.ProcessLong(NextSeed());
            // Seeds the hasher with as many shared random bytes as the cipher's Length() returns.
            impl.Transform(FillBytes(SharedRng(), cipher.Length()));
        }
        return impl;
    }

    public static byte[] FillBytes(RandomSource3 value, int seedSize)
    {
        var data = new byte[seedSize];
        value.NextBytes(data);
        return data;
    }

    public static RandomSource3 Create(string hashName)
    {
        return FromKey(hashName, true);
    }

    public static RandomSource3 FromKey(string hashName, bool useRandomSeed)
    {
        var upperName = StreamUtil.ToUpperInvariant(hashName);
        // The name must end with a pooled suffix. The last 4 characters are then cut off and the
        // rest names the cipher, and any failure, including an unknown cipher, throws
        // ArgumentException.
        if (StreamUtil.EndsWithOrdinal(upperName, StringPool.Lookup(-188479511)))
        {
            var hasher = CreateHasher(upperName.Substring(0, upperName.Length - 4), useRandomSeed);
            if (hasher != null)
            {
                return new RandomSource3(hasher);
            }
        }
        throw new ArgumentException(StringPool.Lookup(-188479502) + hashName, StringPool.Lookup(-188479522));
    }

    public static byte[] GetBytes(int length)
    {
        return FillBytes(SharedRng(), length);
    }

    public virtual byte[] NextByteArray(int length)
    {
        return FillBytes(SharedRng(), length);
    }

    public virtual void FeedBytes(byte[] seed)
    {
        generator.Transform(seed);
    }

    public virtual void FeedLong(long seed)
    {
        generator.ProcessLong(seed);
    }

    public override int Next()
    {
        return NextRaw() & int.MaxValue;
    }

    public override int Next(int maxValue)
    {
        // A maxValue of 0 or 1 returns 0, and a negative maxValue throws.
        if (maxValue < 2)
        {
            if (maxValue < 0)
            {
                throw new ArgumentOutOfRangeException(StringPool.Lookup(-188479581), StringPool.Lookup(-188372422));
            }
            return 0;
        }

        int bits;
        // For a power of two, the top bits are used. For example, a maxValue of 8 gives bits * 8
        // >> 31, which is the top 3 of the 31 bits and falls in 0..7.
        if ((maxValue & (maxValue - 1)) == 0)
        {
            bits = NextRaw() & int.MaxValue;
            return (int)((long)bits * maxValue >> 31);
        }

        int result;
        do
        {
            bits = NextRaw() & int.MaxValue;
            result = bits % maxValue;
        } while (bits - result + (maxValue - 1) < 0);
        return result;
    }

    public override int Next(int minValue, int maxValue)
    {
        if (maxValue <= minValue)
        {
            if (maxValue == minValue)
            {
                return minValue;
            }
            throw new ArgumentException(StringPool.Lookup(-188479564));
        }

        var range = maxValue - minValue;
        // range is negative only when maxValue - minValue overflows, as with int.MinValue to
        // int.MaxValue; in that case raw ints are drawn until one falls in the range.
        if (range > 0)
        {
            return minValue + Next(range);
        }

        int value;
        while (true)
        {
            value = NextRaw();
            if (value >= minValue && value < maxValue)
            {
                break;
            }
        }
        return value;
    }

    public override void NextBytes(byte[] buffer)
    {
        generator.ProcessAll(buffer);
    }

    public virtual void FeedBytesRange(byte[] buffer, int offset, int count)
    {
        generator.TransformRange(buffer, offset, count);
    }

    public override double NextDouble()
    {
        // Takes the 64 random bits as an unsigned value and scales them by 2^64.
        return Convert.ToDouble((ulong)NextLong()) / TwoPow64;
    }

    public virtual int NextRaw()
    {
        var bytes = new byte[4];
        NextBytes(bytes);
        // Combines the bytes big-endian, so 01 02 03 04 gives 0x01020304.
        return ((bytes[0] << 8 | bytes[1]) << 8 | bytes[2]) << 8 | bytes[3];
    }

    public virtual long NextLong()
    {
        // The first draw fills the high 32 bits, and the uint cast keeps the second draw's sign
        // bit from spreading.
        var high = (ulong)(uint)NextRaw() << 32;
        return (long)(high | (uint)NextRaw());
    }
}
