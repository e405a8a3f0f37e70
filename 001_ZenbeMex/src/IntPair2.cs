/// <summary>
/// Holds an immutable pair of ints compared by value. It converts to and from eight bytes and
/// builds from two doubles through UnitConverter4.dory.
/// </summary>
internal sealed class IntPair2
{
		private readonly int highWord;
		private readonly int lowWord;

		internal IntPair2(int high, int low)
		{
			highWord = high;
			lowWord = low;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// Requires the exact same runtime type, not just assignability.
			if (obj.GetType() != GetType())
				return false;
			IntPair2 other = (IntPair2)obj;
			return EqualsPair(other);
		}

		public override int GetHashCode()
		{
			// Scaling the high word before XOR separates swapped pairs here: (1,2) hashes to 397 ^
			// 2 = 399 and (2,1) to 794 ^ 1 = 795.
			return HighWord() * 397 ^ LowWord();
		}

		internal static IntPair2 FromBytes(byte[] bytes)
		{
			// Bytes 0–3 are the low word and 4–7 the high word in BitConverter's byte order;
			// ToBytes writes the same layout, so the two round-trip.
			return new IntPair2(System.BitConverter.ToInt32(bytes, 4), System.BitConverter.ToInt32(bytes, 0));
		}

		internal byte[] ToBytes()
		{
			byte[] bytes = new byte[8];
			System.BitConverter.GetBytes(HighWord()).CopyTo(bytes, 4);
			System.BitConverter.GetBytes(LowWord()).CopyTo(bytes, 0);
			return bytes;
		}

		internal static IntPair2 FromDoubles(double high, double low)
		{
			return new IntPair2(UnitConverter4.dory(high), UnitConverter4.dory(low));
		}

		private bool EqualsPair(IntPair2 other)
		{
			return HighWord() == other.HighWord() && LowWord() == other.LowWord();
		}

		internal int HighWord()
		{
			return highWord;
		}

		internal int LowWord()
		{
			return lowWord;
		}
}
