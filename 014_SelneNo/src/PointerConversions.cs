/*
 * Lets raw addresses be handled as numbers. NativePointer wraps one void* and converts to and from
 * each integer type, float and double, and it supports byte-offset addition, subtraction and
 * comparison. BytePointerHandle only converts between itself and void*. Every NativePointer result
 * is built through the NativePointer(void*) constructor. The float and double conversions, and the
 * operators that combine two NativePointer values, take a uint path when PointerConversions.cxme
 * is false and a ulong path otherwise; the operators that take an integer offset do not read cxme.
 */
using System;
using System.Runtime.CompilerServices;

internal static partial class PointerConversions
{
  internal partial struct BytePointerHandle
  {
    /// <summary>
    /// Returns the stored dje_z37RMRXB8_ejd value as void*; together with the operator below, a
    /// pointer can move into and out of BytePointerHandle without a cast.
    /// </summary>
    public static unsafe implicit operator void*(
      PointerConversions.BytePointerHandle a)
    {
      PointerConversions.BytePointerHandle handle = a;
      return (void*) handle.dje_z37RMRXB8_ejd;
    }

    public static unsafe implicit operator PointerConversions.BytePointerHandle(
      void* a)
    {
      void* pointer = a;
      return new PointerConversions.BytePointerHandle(pointer);
    }
  }

  internal partial struct NativePointer
  {
    /// <summary>
    /// The wrapped address is the struct's only state; every operator below either reads this field
    /// or builds a new struct around a computed address.
    /// </summary>
    private unsafe void* pointer;

    public unsafe NativePointer(void* a) => pointer = a;

    /// <summary>
    /// nuint has the same width as a pointer, so this conversion keeps every bit of the address;
    /// the comparison operators rely on the same cast.
    /// </summary>
    public static unsafe implicit operator nuint(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (nuint) value.pointer;
    }

    /// <summary>
    /// UIntPtr.ToPointer yields the same address, so converting a UIntPtr back and forth loses
    /// nothing.
    /// </summary>
    public static unsafe implicit operator PointerConversions.NativePointer(
      UIntPtr a)
    {
      return new PointerConversions.NativePointer(a.ToPointer());
    }

    public static unsafe implicit operator ulong(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (ulong) value.pointer;
    }

    /// <summary>
    /// Although implicit, this keeps only the low 32 bits in an unchecked context, so on a 64-bit
    /// process the address 0x1_0000_0010 becomes 0x10.
    /// </summary>
    public static unsafe implicit operator uint(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (uint) value.pointer;
    }

    /// <summary>
    /// In an unchecked context only the low 16 bits survive, so the address 0x12345 becomes 0x2345;
    /// the byte, sbyte and short conversions below narrow the same way.
    /// </summary>
    public static unsafe explicit operator ushort(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (ushort) value.pointer;
    }

    public static unsafe explicit operator short(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (short) value.pointer;
    }

    /// <summary>
    /// Going through ulong reinterprets the bits, so an address with its top bit set comes out as a
    /// negative long.
    /// </summary>
    public static unsafe explicit operator long(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (long) (ulong) value.pointer;
    }

    public static unsafe explicit operator int(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (int) value.pointer;
    }

    public static unsafe explicit operator byte(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (byte) value.pointer;
    }

    public static unsafe explicit operator sbyte(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (sbyte) value.pointer;
    }

    public static unsafe explicit operator void*(
      PointerConversions.NativePointer a)
    {
      PointerConversions.NativePointer value = a;
      return (void*) value.pointer;
    }

    /// <summary>
    /// Reuses the implicit uint or ulong conversion chosen by cxme, so the address 16 gives 16f;
    /// float holds a 24-bit significand, so large addresses are rounded.
    /// </summary>
    public static explicit operator float(
      PointerConversions.NativePointer a)
    {
      return !PointerConversions.cxme ? (float) (uint) a : (float) (ulong) a;
    }

    public static explicit operator double(
      PointerConversions.NativePointer a)
    {
      return !PointerConversions.cxme ? (double) (uint) a : (double) (ulong) a;
    }

    /// <summary>
    /// The value is widened to uint first, so it is zero-extended: 0xFFFF becomes the address
    /// 0xFFFF. The byte overload below works the same way.
    /// </summary>
    public static unsafe implicit operator PointerConversions.NativePointer(
      ushort a)
    {
      ushort value = a;
      return new PointerConversions.NativePointer((void*) (uint) value);
    }

    public static unsafe implicit operator PointerConversions.NativePointer(byte a)
    {
      byte num = a;
      return new PointerConversions.NativePointer((void*) (uint) num);
    }

    /// <summary>
    /// An int is sign-extended to pointer width, so -1 gives an address with every bit set; the
    /// uint overload below zero-extends instead.
    /// </summary>
    public static unsafe implicit operator PointerConversions.NativePointer(int a)
    {
      int num = a;
      return new PointerConversions.NativePointer((void*) num);
    }

    public static unsafe implicit operator PointerConversions.NativePointer(uint a)
    {
      uint num = a;
      return new PointerConversions.NativePointer((void*) num);
    }

    public static unsafe implicit operator PointerConversions.NativePointer(long a)
    {
      long num = a;
      return new PointerConversions.NativePointer((void*) num);
    }

    public static unsafe implicit operator PointerConversions.NativePointer(ulong a)
    {
      ulong num = a;
      return new PointerConversions.NativePointer((void*) num);
    }

    public static unsafe explicit operator PointerConversions.NativePointer(
      void* a)
    {
      void* voidPtr = a;
      return new PointerConversions.NativePointer(voidPtr);
    }

    /// <summary>
    /// The double is truncated toward zero before it becomes an address, so 4096.9 gives 0x1000.
    /// Under cxme it passes through ulong instead of uint, which allows addresses above 32 bits.
    /// The float overload below follows the same rule.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe explicit operator PointerConversions.NativePointer(
      double a)
    {
      nuint address;
      if (!PointerConversions.cxme)
      {
        double num = a;
        address = (uint) num;
      }
      else
      {
        double num = a;
        address = (nuint) (ulong) num;
      }
      return new PointerConversions.NativePointer((void*) address);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe explicit operator PointerConversions.NativePointer(float a)
    {
      nuint address;
      if (!PointerConversions.cxme)
      {
        float f = a;
        address = (uint) f;
      }
      else
      {
        float num = a;
        address = (nuint) (ulong) num;
      }
      return new PointerConversions.NativePointer((void*) address);
    }

    /// <summary>
    /// Treats b's value as a byte count added to a's address, read as uint or ulong according to
    /// cxme; for example, 0x1000 plus 0x10 gives 0x1010.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe PointerConversions.NativePointer operator +(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      if (!PointerConversions.cxme)
      {
        PointerConversions.NativePointer left = a;
        void* unsafePtr = (void*) left;
        PointerConversions.NativePointer right = b;
        return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + (uint) right));
      }
      else
      {
        PointerConversions.NativePointer left = a;
        void* unsafePtr = (void*) left;
        return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + (ulong) b));
      }
    }

    /// <summary>
    /// byte* arithmetic makes the int a signed byte offset, so adding -16 to 0x1000 gives 0xFF0;
    /// the uint, long and ulong overloads below differ only in the offset type.
    /// </summary>
    public static unsafe PointerConversions.NativePointer operator +(
      PointerConversions.NativePointer a,
      int b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      int num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + num));
    }

    public static unsafe PointerConversions.NativePointer operator +(
      PointerConversions.NativePointer a,
      uint b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      uint num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + num));
    }

    public static unsafe PointerConversions.NativePointer operator +(
      PointerConversions.NativePointer a,
      long b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      long num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + num));
    }

    public static unsafe PointerConversions.NativePointer operator +(
      PointerConversions.NativePointer a,
      ulong b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      ulong num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr + num));
    }

    /// <summary>
    /// Compares the addresses as unsigned nuint values, so an address with its top bit set sorts
    /// above low addresses rather than below them; the &gt;=, &lt;= and &lt; operators compare the
    /// same way.
    /// </summary>
    public static unsafe bool operator >(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      PointerConversions.NativePointer left = a;
      void* leftPointer = left.pointer;
      PointerConversions.NativePointer right = b;
      return (nuint) leftPointer > (nuint) right.pointer;
    }

    public static unsafe bool operator >=(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      PointerConversions.NativePointer left = a;
      void* leftPointer = left.pointer;
      PointerConversions.NativePointer right = b;
      return (nuint) leftPointer >= (nuint) right.pointer;
    }

    public static unsafe bool operator <=(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      PointerConversions.NativePointer left = a;
      void* leftPointer = left.pointer;
      PointerConversions.NativePointer right = b;
      return (nuint) leftPointer <= (nuint) right.pointer;
    }

    public static unsafe bool operator <(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      PointerConversions.NativePointer left = a;
      void* leftPointer = left.pointer;
      PointerConversions.NativePointer right = b;
      return (nuint) leftPointer < (nuint) right.pointer;
    }

    /// <summary>
    /// Returns the difference as another NativePointer holding a byte count, not an element count;
    /// for example, 0x1010 minus 0x1000 gives 0x10. b is read as uint or ulong according to cxme.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe PointerConversions.NativePointer operator -(
      PointerConversions.NativePointer a,
      PointerConversions.NativePointer b)
    {
      if (!PointerConversions.cxme)
      {
        PointerConversions.NativePointer left = a;
        void* unsafePtr = (void*) left;
        PointerConversions.NativePointer right = b;
        return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr - (uint) right));
      }
      else
      {
        PointerConversions.NativePointer left = a;
        void* unsafePtr = (void*) left;
        return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr - (ulong) b));
      }
    }

    /// <summary>
    /// Moves the address back by b bytes, so a negative int moves it forward; the uint overload
    /// below only moves it back.
    /// </summary>
    public static unsafe PointerConversions.NativePointer operator -(
      PointerConversions.NativePointer a,
      int b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      int num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr - num));
    }

    public static unsafe PointerConversions.NativePointer operator -(
      PointerConversions.NativePointer a,
      uint b)
    {
      PointerConversions.NativePointer value = a;
      void* unsafePtr = (void*) value;
      uint num = b;
      return new PointerConversions.NativePointer((void*) ((byte*) unsafePtr - num));
    }
  }
}
