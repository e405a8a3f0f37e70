/*
 * Makes DES keys, forcing the strength to 8 and drawing random 8-byte odd-parity blocks until one
 * is not a weak key.
 */
using System;

internal class DesKey : KeyStreamGenerator2
{
  protected override void InitEngine(EntropySource source)
  {
    base.InitEngine(source);
    // A strength of 0 or 7 becomes 8; any value other than 8 throws.
    if (strength == 0 || strength == 7)
    {
      strength = 8;
      return;
    }
    if (strength != 8)
    {
      throw new ArgumentException("DES key must be " + 64 + " bits long.");
    }
  }
  protected override byte[] ProduceBytes()
  {
    byte[] array;
    do
    {
      array = Engine.NextBytes(8);
      DesKeyHelper.SetOddParity(array);
    } while (DesKeyHelper.IsWeakKey(array, 0));
    return array;
  }
}
