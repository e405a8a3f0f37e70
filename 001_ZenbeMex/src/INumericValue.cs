/*
 * Accepts decimal and long values, with an optional flush flag, and takes them back one at a time.
 * It also exposes four long arrays, one int array and four object slots.
 */
#nullable disable
internal interface INumericValue
{
  long[] GetCountsA();

  long[] GetCountsB();

  int[] GetCountsInts();

  long[] GetCountsC();

  object GetSlotC();

  object GetSlotA();

  object GetSlotB();

  long[] GetCountsD();

  object GetSlotD();

  void AddDecimal(decimal value);

  void AddLong(long value);

  void AddLongAndMaybeFlush(long value, bool flush);

  void AddDecimalAndMaybeFlush(decimal value, bool flush);

  decimal TakeDecimal();

  long TakeLong();
}
