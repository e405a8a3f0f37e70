/*
 * Gives a struct wrapping a raw pointer integer-like behaviour: numeric conversions in and out,
 * unsigned comparisons, byte-offset addition and subtraction, and division. Every operator that
 * takes or returns a floating value, or combines two NativePointer operands, checks
 * NativePointerMath.cxev. When cxev is false it works through 32-bit uint values; when true it
 * works through 64-bit ulong values. The other operators act on the stored pointer directly as
 * native-sized integers.
 */
using System;
using System.Runtime.CompilerServices;

internal static partial class NativePointerMath
{
	internal partial struct NativePointer
	{
		public unsafe static explicit operator byte(NativePointer pointer)
		{
			// Keeps only the low eight bits of the address, so 0x1234 becomes 0x34.
			return (byte)pointer.dje_zRSDDGX38_ejd;
		}

		public unsafe static explicit operator sbyte(NativePointer pointer)
		{
			return (sbyte)pointer.dje_zRSDDGX38_ejd;
		}

		public unsafe static explicit operator void*(NativePointer pointer)
		{
			return pointer.dje_zRSDDGX38_ejd;
		}

		public static explicit operator float(NativePointer pointer)
		{
			ulong value;
			// A false cxev reads the value as uint, so any higher bits are dropped before the
			// float is formed.
			if (!NativePointerMath.cxev)
			{
				value = (uint)pointer;
			}
			else
			{
				value = (ulong)pointer;
			}
			// Float holds 24 significant bits, so large values round; 16777217 becomes 16777216.
			return (float)value;
		}

		public static explicit operator double(NativePointer pointer)
		{
			ulong value;
			if (!NativePointerMath.cxev)
			{
				value = (uint)pointer;
			}
			else
			{
				value = (ulong)pointer;
			}
			// Goes through ulong, so the value is unsigned; double keeps 53 bits exactly, and
			// larger values round.
			return value;
		}

		public unsafe static implicit operator NativePointer(ushort value)
		{
			// Widening through uint zero-extends, so 0xFFFF stays 65535 rather than becoming
			// negative.
			return new NativePointer((void*)(nuint)(uint)value);
		}

		public unsafe static implicit operator NativePointer(byte value)
		{
			return new NativePointer((void*)(nuint)(uint)value);
		}

		public unsafe static implicit operator NativePointer(int value)
		{
			// Goes through nint, so the sign is extended: -1 becomes an all-ones address, not
			// 0xFFFFFFFF zero-extended.
			return new NativePointer((void*)(nint)value);
		}

		public unsafe static implicit operator NativePointer(uint value)
		{
			return new NativePointer((void*)(nuint)value);
		}

		public unsafe static implicit operator NativePointer(long value)
		{
			return new NativePointer((void*)(nuint)value);
		}

		public unsafe static implicit operator NativePointer(ulong value)
		{
			return new NativePointer((void*)(nuint)value);
		}

		public unsafe static explicit operator NativePointer(void* value)
		{
			return new NativePointer(value);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe static explicit operator NativePointer(double value)
		{
			nuint result;
			if (!NativePointerMath.cxev)
			{
				// The cast truncates toward zero, so 3.9 becomes 3.
				result = (uint)value;
			}
			else
			{
				result = (nuint)(ulong)value;
			}
			return new NativePointer((void*)result);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe static explicit operator NativePointer(float value)
		{
			nuint result;
			if (!NativePointerMath.cxev)
			{
				result = (uint)value;
			}
			else
			{
				result = (nuint)(ulong)value;
			}
			return new NativePointer((void*)result);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe static NativePointer operator +(NativePointer left, NativePointer right)
		{
			if (!NativePointerMath.cxev)
			{
				void* pointer = (void*)left;
				// With a false cxev only the low 32 bits of the right operand are added.
				return new NativePointer((void*)((nuint)(nint)pointer + (uint)right));
			}
			return new NativePointer((void*)((nuint)(nint)(void*)left + (nuint)(ulong)right));
		}

		public unsafe static NativePointer operator +(NativePointer left, int right)
		{
			void* pointer = (void*)left;
			// Goes through byte*, so the offset counts bytes and a negative value moves backward:
			// 0x1000 + (-16) gives 0xFF0.
			return new NativePointer((void*)((byte*)pointer + right));
		}

		public unsafe static NativePointer operator +(NativePointer left, uint right)
		{
			void* pointer = (void*)left;
			return new NativePointer((void*)((nuint)(nint)pointer + right));
		}

		public unsafe static NativePointer operator +(NativePointer left, long right)
		{
			void* pointer = (void*)left;
			// The long offset is cast to nint before adding, so a negative value moves the pointer
			// backward.
			return new NativePointer((void*)((nint)pointer + (nint)right));
		}

		public unsafe static NativePointer operator +(NativePointer left, ulong right)
		{
			void* pointer = (void*)left;
			return new NativePointer((void*)((nuint)(nint)pointer + (nuint)right));
		}

		public unsafe static bool operator >(NativePointer left, NativePointer right)
		{
			// The addresses are compared as unsigned, so on 32-bit 0x80000000 counts as greater
			// than 0x7FFFFFFF instead of as a negative number.
			return (nuint)(nint)left.dje_zRSDDGX38_ejd > (nuint)(nint)right.dje_zRSDDGX38_ejd;
		}

		public unsafe static bool operator >=(NativePointer left, NativePointer right)
		{
			return (nuint)(nint)left.dje_zRSDDGX38_ejd >= (nuint)(nint)right.dje_zRSDDGX38_ejd;
		}

		public unsafe static bool operator <=(NativePointer left, NativePointer right)
		{
			return (nuint)(nint)left.dje_zRSDDGX38_ejd <= (nuint)(nint)right.dje_zRSDDGX38_ejd;
		}

		public unsafe static bool operator <(NativePointer left, NativePointer right)
		{
			return (nuint)(nint)left.dje_zRSDDGX38_ejd < (nuint)(nint)right.dje_zRSDDGX38_ejd;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe static NativePointer operator -(NativePointer left, NativePointer right)
		{
			if (!NativePointerMath.cxev)
			{
				void* pointer = (void*)left;
				// The right operand is read as uint on this path, so only its low 32 bits are
				// subtracted.
				return new NativePointer((void*)((nuint)(nint)pointer - (uint)right));
			}
			return new NativePointer((void*)((nuint)(nint)(void*)left - (nuint)(ulong)right));
		}

		public unsafe static NativePointer operator -(NativePointer left, int right)
		{
			void* pointer = left.dje_zRSDDGX38_ejd;
			// The int is a byte count, so 0x1000 - 16 gives 0xFF0, and a negative value moves
			// forward.
			return new NativePointer((void*)((byte*)pointer - right));
		}

		public unsafe static NativePointer operator -(NativePointer left, uint right)
		{
			void* pointer = left.dje_zRSDDGX38_ejd;
			return new NativePointer((void*)((nuint)(nint)pointer - right));
		}

		public unsafe static NativePointer operator -(NativePointer left, long right)
		{
			void* pointer = left.dje_zRSDDGX38_ejd;
			return new NativePointer((void*)((nint)pointer - (nint)right));
		}

		public unsafe static NativePointer operator -(NativePointer left, ulong right)
		{
			void* pointer = left.dje_zRSDDGX38_ejd;
			return new NativePointer((void*)((nuint)(nint)pointer - (nuint)right));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe static NativePointer operator /(NativePointer left, NativePointer right)
		{
			nuint result;
			if (!NativePointerMath.cxev)
			{
				uint dividend = (uint)left;
				// Integer division truncates, so 100 / 7 gives 14; a right operand of zero throws
				// DivideByZeroException on both paths.
				result = dividend / (uint)right;
			}
			else
			{
				result = (nuint)((ulong)left / (ulong)right);
			}
			return new NativePointer((void*)result);
		}
	}
}
