/*
 * Mutable holder of three integer fields, each zero until assigned.
 */
#nullable disable
internal sealed class Triplet2
{
  internal int FirstValue;
  internal int SecondValue;
  internal int ThirdValue;
}
