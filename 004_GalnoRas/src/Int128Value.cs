/*
 * A signed 128-bit integer in two's complement, stored as two 64-bit halves. The high half carries
 * the sign and the low half is treated as unsigned. It provides equality, ordering, addition,
 * subtraction, negation, conversion to double and full 64-by-64-bit multiplication. UnsignedLess
 * and UnsignedGreater supply the unsigned comparisons that ordering and carry detection need on
 * the low half.
 */
using System.Diagnostics;

internal struct Int128Value
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long high;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long low;

		/// <summary>
		/// Sign-extends the value, so -1 becomes high -1 with low -1, and 5 becomes high 0 with low
		/// 5.
		/// </summary>
		public Int128Value(long a)
		{
			this.low = a;
			if (a < 0L)
			{
				this.high = -1L;
			}
			else
			{
				this.high = 0L;
			}
		}

		public Int128Value(long a, long b)
		{
			this.low = b;
			this.high = a;
		}

		public Int128Value(Int128Value a)
		{
			this.high = a.high;
			this.low = a.low;
		}

		public bool IsNegative()
		{
			return this.high < 0L;
		}

		public static bool AreEqual(Int128Value a, Int128Value b)
		{
			if (a.high == b.high)
			{
				return a.low == b.low;
			}
			return false;
		}

		public static bool operator ==(Int128Value a, Int128Value b)
		{
			return AreEqual(a, b);
		}

		public static bool operator !=(Int128Value a, Int128Value b)
		{
			return !AreEqual(a, b);
		}

		public override bool Equals(object a)
		{
			if (a == null || !(a is Int128Value))
			{
				return false;
			}
			Int128Value other = (Int128Value)a;
			if (other.high == this.high)
			{
				return other.low == this.low;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.high.GetHashCode() ^ this.low.GetHashCode();
		}

		public static bool operator >(Int128Value a, Int128Value b)
		{
			if (a.high != b.high)
			{
				return a.high > b.high;
			}
			// When the high halves are equal, the low halves decide as unsigned values, because
			// the low half has no sign of its own.
			return UnsignedGreater(a.low, b.low);
		}

		public static bool operator <(Int128Value a, Int128Value b)
		{
			if (a.high != b.high)
			{
				return a.high < b.high;
			}
			return UnsignedLess(a.low, b.low);
		}

		public static Int128Value operator +(Int128Value a, Int128Value b)
		{
			a.high += b.high;
			a.low += b.low;
			// A wrapped low sum is smaller, as unsigned, than the addend. For example, all-ones
			// plus 1 gives 0, which is below 1, so one is carried into the high half.
			if (UnsignedLess(a.low, b.low))
			{
				a.high++;
			}
			return a;
		}

		public static Int128Value operator -(Int128Value a, Int128Value b)
		{
			return a + -b;
		}

		public static Int128Value operator -(Int128Value a)
		{
			// Two's complement negation inverts both halves and adds one. A zero low half carries
			// that one into the high half, which is then just negated.
			if (a.low == 0L)
			{
				return new Int128Value(-a.high, 0L);
			}
			return new Int128Value(~a.high, ~a.low + 1L);
		}

		public static explicit operator double(Int128Value a)
		{
			// Negative values are turned into their magnitude, converted, then negated.
			// 18446744073709551616.0 is 2^64, the weight of the high half.
			if (a.high < 0L)
			{
				if (a.low == 0L)
				{
					return a.high * 18446744073709551616.0;
				}
				return 0.0 - ((double)(ulong)(~a.low + 1L) + ~a.high * 18446744073709551616.0);
			}
			return (double)(ulong)a.low + a.high * 18446744073709551616.0;
		}

		public static Int128Value Multiply(long a, long b)
		{
			// Multiplies the magnitudes and records whether exactly one operand was negative, then
			// negates the product at the end.
			bool flag = a < 0 != b < 0;
			if (a < 0)
			{
				long num2 = -a;
				a = num2;
			}
			if (b < 0)
			{
				long num2 = -b;
				b = num2;
			}
			// Splits each magnitude into 32-bit halves and forms the partial products. The middle
			// sum's top 32 bits go into the high half, and a wrap when adding its shifted low bits
			// adds one more to the high half.
			long num3 = (long)((ulong)a >> 32);
			ulong num = (ulong)(a & 0xFFFFFFFFL);
			ulong num5 = (ulong)b >> 32;
			ulong num6 = (ulong)(b & 0xFFFFFFFFL);
			ulong num7 = (ulong)num3 * num5;
			ulong num8 = num * num6;
			ulong num9 = (ulong)num3 * num6 + num * num5;
			long hi = (long)num7 + (long)(num9 >> 32);
			ulong num10 = (num9 << 32) + num8;
			if (num10 < num8)
			{
				hi++;
			}
			Int128Value result = new Int128Value(hi, (long)num10);
			if (flag)
			{
				return -result;
			}
			return result;
		}

		private static bool UnsignedLess(long a, long b)
		{
			// Flipping the sign bit maps unsigned order onto signed order, so all-ones (-1)
			// compares above 1.
			return (a ^ long.MinValue) < (b ^ long.MinValue);
		}

		private static bool UnsignedGreater(long a, long b)
		{
			return (a ^ long.MinValue) > (b ^ long.MinValue);
		}
	}
