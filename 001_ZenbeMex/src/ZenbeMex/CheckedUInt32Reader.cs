/*
 * Wraps a stream in a reader that checks each unsigned 32-bit value returned by f before passing
 * it on. Values are either matched exactly or limited to the non-negative Int32 range, with an
 * all-ones value mapped to -1. Any failed check throws InvalidOperationException.
 */
using System;
using System.IO;

namespace ZenbeMex
{
    internal sealed class CheckedUInt32Reader : eo
    {
        internal CheckedUInt32Reader(Stream a) : base(a)
        {
        }

        internal void ExpectUInt32(uint expected)
        {
            uint value = this.f();
            // Any mismatch aborts reading, so callers can use this to confirm a fixed marker or
            // count.
            if (value != expected)
            {
                throw new InvalidOperationException(iEb.i(-612424846));
            }
        }

        internal int ReadInt32()
        {
            uint value = this.f();
            // 2147483647 is int.MaxValue; a larger value such as 2147483648 would wrap to
            // -2147483648 on the cast.
            if (value > 2147483647u)
            {
                throw new InvalidOperationException(iEb.i(-612424866));
            }
            return (int)value;
        }

        internal int ReadInt32OrMinusOne()
        {
            uint value = this.f();
            // The all-ones value is tested first so it returns -1 instead of failing the range
            // test below.
            if (value == 4294967295u)
            {
                return -1;
            }
            if (value > 2147483647u)
            {
                throw new InvalidOperationException(iEb.i(-612425038));
            }
            return (int)value;
        }

        internal int ReadInt64AsInt32()
        {
            long value = MWa.b(this);
            // Values outside the non-negative Int32 range are rejected rather than truncated
            // by the cast.
            if (value < 0L || value > 2147483647L)
            {
                throw new InvalidOperationException(iEb.i(-612425058));
            }
            return (int)value;
        }

        internal void Skip(int count)
        {
            // Moves the position without reading anything; a negative count moves it backward.
            base.a.Position += (long)count;
        }
    }
}
