/*
 * A pointer-sized value struct wrapping a raw pointer field, with conversions to and from
 * floating-point and integer types and byte-granular pointer arithmetic, comparison and division.
 * Most operators take one of two paths chosen by the static flag cyqo: a ulong path or a uint
 * path. Conversions out of the struct go through its ulong or uint conversion. Results are built
 * again through the void* constructor or the implicit integer conversions declared below, so every
 * result goes back into the same single pointer field.
 */
using System;
using System.Runtime.CompilerServices;
// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
// ReSharper disable once ArrangeTypeModifiers
internal static partial class dje_zUAQBWRDAV6ZAHGRD5T2UMJEW3ZEF598ZF2_ejd
{
    // ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once ArrangeTypeModifiers
    internal partial struct dje_zLAGL2ZRL_ejd
    {
        #region unsafe convert operators

        #region to signed/unsigned float / double

        /// <summary>
        /// The struct is first turned into an integer, and the language then widens that integer to
        /// float. Large ulong values lose low bits: 16777217 (2^24 + 1) comes out as 16777216.
        /// </summary>
        public static explicit operator float(dje_zLAGL2ZRL_ejd value)
        {
            return cyqo
                ? (ulong)value
                : (uint)value;
        }

        /// <summary>
        /// Same two-step path as the float conversion, but double keeps every integer exactly up to
        /// 2^53.
        /// </summary>
        public static explicit operator double(dje_zLAGL2ZRL_ejd value)
        {
            return cyqo
                   ? (ulong)value
                   : (uint)value;
        }

        #endregion
        #region from unsigned integer

        /// <summary>
        /// Unsigned widening fills the upper bits with zeros, so 255 becomes address 0xFF.
        /// </summary>
        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(ushort value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(byte value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        #endregion
        #region from integer

        /// <summary>
        /// The int is widened to pointer size before it is stored in the pointer field.
        /// </summary>
        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(int value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(uint value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(long value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        public static unsafe implicit operator dje_zLAGL2ZRL_ejd(ulong value)
        {
            return new dje_zLAGL2ZRL_ejd((void*)value);
        }

        #endregion
        #region from void*

        /// <summary>
        /// Explicit, so raw pointers only become this struct where the caller writes the cast.
        /// </summary>
        public static unsafe explicit operator dje_zLAGL2ZRL_ejd(void* value)
        {
            return new dje_zLAGL2ZRL_ejd(value);
        }

        #endregion
        #region from float, double

        // ReSharper disable once RedundantAssignment
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe explicit operator dje_zLAGL2ZRL_ejd(double value)
        {
            // Both branches assign this local, so it is definitely assigned at the return.
            nuint value_uint;
            if (cyqo)
            {
                // Здесь checked не нужен.
                value_uint = (nuint)(ulong)value;
            }
            else
            {
                // The cast truncates toward zero for in-range values, so 4096.75 becomes 4096.
                value_uint = (uint)value;
            }

            // The nuint bits are carried into the pointer unchanged.
            return new dje_zLAGL2ZRL_ejd((void*)value_uint);
        }

        /// <summary>
        /// Mirrors the double conversion. Float holds integers exactly only up to 2^24, so a larger
        /// source value was already rounded before the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe explicit operator dje_zLAGL2ZRL_ejd(float value)
        {
            nuint value_uint;
            if (cyqo)
            {
                // Здесь checked не нужен.
                value_uint = (nuint)(ulong)value;
            }
            else
            {
                value_uint = (uint)value;
            }

            return new dje_zLAGL2ZRL_ejd((void*)value_uint);
        }

        #endregion

        #region arithmetics

        /// <summary>
        /// The offset struct is read as a plain byte count through the same ulong or uint choice.
        /// For example, 0x2000 + 0x10 gives 0x2010.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe dje_zLAGL2ZRL_ejd operator +(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return cyqo
                   ? new dje_zLAGL2ZRL_ejd((byte*)value.dje_zFB8A62W2_ejd + (ulong)offset)
                   : new dje_zLAGL2ZRL_ejd((byte*)value.dje_zFB8A62W2_ejd + (uint)offset);
        }

        /// <summary>
        /// Casting to byte* makes every offset count single bytes rather than elements. A negative
        /// int moves backward: 0x1000 + (-16) gives 0xFF0.
        /// </summary>
        public static unsafe dje_zLAGL2ZRL_ejd operator +(dje_zLAGL2ZRL_ejd pointer, int offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd + offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator +(dje_zLAGL2ZRL_ejd pointer, uint offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd + offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator +(dje_zLAGL2ZRL_ejd pointer, long offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd + offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator +(dje_zLAGL2ZRL_ejd pointer, ulong offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd + offset);
        }

        #endregion

        #region comparison

        /// <summary>
        /// C# compares pointers as unsigned addresses, so an address at or above 0x80000000 is
        /// greater than 0x10 and never counts as negative.
        /// </summary>
        public static unsafe bool operator >(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return value.dje_zFB8A62W2_ejd > offset.dje_zFB8A62W2_ejd;
        }

        public static unsafe bool operator >=(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return value.dje_zFB8A62W2_ejd >= offset.dje_zFB8A62W2_ejd;
        }

        public static unsafe bool operator <=(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return value.dje_zFB8A62W2_ejd <= offset.dje_zFB8A62W2_ejd;
        }

        public static unsafe bool operator <(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return value.dje_zFB8A62W2_ejd < offset.dje_zFB8A62W2_ejd;
        }
        #endregion

        #endregion

        #region unsafe operators

        #region arithmetics

        /// <summary>
        /// The subtrahend is read as a byte count. For example, 0x2010 - 0x10 gives 0x2000.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe dje_zLAGL2ZRL_ejd operator -(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            return cyqo
                ? new dje_zLAGL2ZRL_ejd((byte*)value.dje_zFB8A62W2_ejd - (ulong)offset)
                : new dje_zLAGL2ZRL_ejd((byte*)value.dje_zFB8A62W2_ejd - (uint)offset);
        }

        /// <summary>
        /// Like the int addition, this works in bytes, so subtracting a negative int moves the
        /// pointer forward.
        /// </summary>
        public static unsafe dje_zLAGL2ZRL_ejd operator -(dje_zLAGL2ZRL_ejd pointer, int offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd - offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator -(dje_zLAGL2ZRL_ejd pointer, uint offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd - offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator -(dje_zLAGL2ZRL_ejd pointer, long offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd - offset);
        }

        public static unsafe dje_zLAGL2ZRL_ejd operator -(dje_zLAGL2ZRL_ejd pointer, ulong offset)
        {
            return new dje_zLAGL2ZRL_ejd((byte*)pointer.dje_zFB8A62W2_ejd - offset);
        }

        /// <summary>
        /// Both operands become integers and are divided with truncation, so 100 / 7 gives 14. The
        /// quotient returns to the struct through the implicit ulong or uint conversion. A zero
        /// divisor throws DivideByZeroException, as integer division does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe dje_zLAGL2ZRL_ejd operator /(dje_zLAGL2ZRL_ejd value, dje_zLAGL2ZRL_ejd offset)
        {
            // Both operands take the same branch, so the division never mixes the ulong and uint
            // paths.
            return cyqo
                   ? (ulong)value / (ulong)offset
                   : (uint)value / (uint)offset;
        }

        #endregion

        #endregion
    }
}
