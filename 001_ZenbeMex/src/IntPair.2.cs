/*
 * Immutable pair of ints with value equality, a combined hash and an 8-byte form.
 */
using System;

internal sealed class IntPair
{
   private readonly int first;
   private readonly int second;

   internal IntPair(int first, int second)
   {
      this.first = first;
      this.second = second;
   }

   public override bool Equals(object obj)
   {
      if (obj == null)
         return false;

      if (ReferenceEquals(this, obj))
         return true;

      // Requires an exact type match, so equality is symmetric.
      if (obj.GetType() != GetType())
         return false;

      return IsEqualTo((IntPair) obj);
   }

   public override int GetHashCode()
   {
      // Multiplication wraps without error on overflow. Example: (1, 2) hashes to 397 ^ 2 = 399.
      return GetFirst() * 397 ^ GetSecond();
   }

   internal static IntPair FromBytes(byte[] bytes)
   {
      // The layout puts second at offset 0 and first at offset 4, in BitConverter's machine byte
      // order, matching ToBytes so the two round-trip.
      return new IntPair(System.BitConverter.ToInt32(bytes, 1 * 4), System.BitConverter.ToInt32(bytes, 0));
   }

   internal byte[] ToBytes()
   {
      byte[] result = new byte[8];

      System.BitConverter.GetBytes(GetFirst()).CopyTo(result, 1 * 4);
      System.BitConverter.GetBytes(GetSecond()).CopyTo(result, 0);

      return result;
   }

   internal static IntPair FromDoubles(double first, double second)
   {
      return new IntPair(UnitConverter.dprb(first), UnitConverter.dprb(second));
   }

   private bool IsEqualTo(IntPair other)
   {
      return (GetFirst() == other.GetFirst()) && (GetSecond() == other.GetSecond());
   }

   internal int GetFirst()
   {
      return first;
   }

   internal int GetSecond()
   {
      return second;
   }
}
