/*
 * Declares an abstract bit array whose Create factories pick a packed form for lengths up to 32
 * and an array-backed form otherwise. The inherited bit-vector members are answered through the
 * indexer or with fixed results, and the clearing members throw.
 */
#nullable disable
using System.Runtime.CompilerServices;

internal abstract partial class BitArrayBase : BitVectorBase
{
  [IndexerName("Bit")]
  public abstract bool this[int index] { get; set; }

  public abstract void CopyFrom(int index, BitArrayBase source, int start, int length);

  public abstract bool SameAs(BitArrayBase bitArray);

  public abstract bool SameAs(bool[] values);

  public abstract bool AllSet();

  public abstract bool AllSet(int index, int length);

  public abstract bool NoneSet();

  public abstract bool NoneSet(int index, int length);

  internal abstract int GetStorageSize();

  internal abstract BitArrayBase Resize(int newLength);

  public static BitArrayBase Create(int length)
  {
    // The 32 cutoff lets a length of 32 or less use PackedBits, while 33 or more uses ArrayBits.
    return length <= 32 ? (BitArrayBase) new BitArrayBase.PackedBits(length) : (BitArrayBase) new BitArrayBase.ArrayBits(length);
  }

  public static BitArrayBase Create(bool[] values) => values.Length <= 32 ? (BitArrayBase) new BitArrayBase.PackedBits(values, 0, values.Length) : (BitArrayBase) new BitArrayBase.ArrayBits(values, 0, values.Length);

  public static BitArrayBase Create(bool[] values, int index, int length) => values.Length <= 32 ? (BitArrayBase) new BitArrayBase.PackedBits(values, index, length) : (BitArrayBase) new BitArrayBase.ArrayBits(values, index, length);

  [SpecialName]
  public override bool IsCompact() => false;

  /// <summary>
  /// Clearing through the base vector interface is refused with a FormulaException of kind
  /// InvalidData, and ClearRange does the same.
  /// </summary>
  public override void ClearAll() => throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187699900));

  public override void ClearRange(int value, int ignored) => throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187699900));

  public override bool Test(int index) => this[index];

  public override void SetBit(int index, bool value) => this[index] = value;

  /// <summary>
  /// Membership and range queries return constant answers here and never read the stored bits; only
  /// Test and SetBit reach the indexer.
  /// </summary>
  public override bool Contains(int index) => true;

  public override bool IsEmpty() => true;

  public override bool ContainsRange(int index, int length) => true;

  public override bool IsFull() => false;

  public override bool TestRange(int value, int ignored) => false;

  /// <summary>
  /// Shifts left by resultLength - index when index is smaller, and returns value unchanged when
  /// they are equal. Otherwise it shifts right by one, masks off the sign bit, and then shifts by
  /// the remainder, so the whole right shift is logical. For example, value 8, index 5,
  /// resultLength 3: (8 &gt;&gt; 1) &amp; MaxValue is 4, and 4 &gt;&gt; 1 gives 2.
  /// </summary>
  internal static int ShiftBits(int value, int index, int resultLength) => index < resultLength ? value << resultLength - index : (index > resultLength ? (value >> 1 & int.MaxValue) >> index - resultLength - 1 : value);
}
