/*
 * Decodes pixels that are stored as per-channel byte deltas, with 3 bytes per pixel. Running L, a
 * and b sums are carried in fields across calls, so rows must be fed in order. ResetAccumulators
 * restarts the sums. AccumulateDeltas advances them without writing pixels.
 */
#nullable enable
internal sealed class DeltaPixelDecoder : DeltaDecoderBase
{
  private byte accumulatedL;
  private byte accumulatedA;
  private byte accumulatedB;

  public DeltaPixelDecoder(int width, int height, int componentCount, IntRect area)
    : base(width, height, componentCount, area)
  {
  }

  protected override void DecodeRows(object pixels, ref int index, byte[] data, int offset, int length, int count)
  {
    int l = (int) this.accumulatedL;
    int a = (int) this.accumulatedA;
    int b = (int) this.accumulatedB;
    int[] numArray = (int[]) pixels;
    for (int i = 0; i < count; ++i)
    {
      // Addition wraps modulo 256, so 250 plus a delta of 10 gives 4.
      l = (int) (byte) ((int) data[offset] + l);
      // Rescales L from 0 to 255 into 0 to 100, rounding to the nearest value. 255 gives 100 and
      // 128 gives 50.
      byte units = (byte) (0.5 + (double) l * 100.0 / (double) byte.MaxValue);
      a = (int) (byte) ((int) data[offset + 1] + a);
      b = (int) (byte) ((int) data[offset + 2] + b);
      // BlockCopy reinterprets the raw bytes as signed, so an a of 200 becomes -56. L stays within
      // 0 to 100 and is unaffected.
      sbyte[] destinationArray = new sbyte[3];
      System.Buffer.BlockCopy((System.Array) new byte[3]
      {
        units,
        (byte) a,
        (byte) b
      }, 0, (System.Array) destinationArray, 0, 3);
      numArray[index++] = this.WDiFd((int) destinationArray[0], (int) destinationArray[1], (int) destinationArray[2]);
      offset += 3;
    }
    this.accumulatedL = (byte) l;
    this.accumulatedA = (byte) a;
    this.accumulatedB = (byte) b;
  }

  protected override void ResetAccumulators()
  {
    this.accumulatedL = (byte) 0;
    this.accumulatedA = (byte) 0;
    this.accumulatedB = (byte) 0;
  }

  /// <summary>
  /// Uses the same wrap-around sums as DecodeRows, so sums advanced here match those a later
  /// DecodeRows call expects.
  /// </summary>
  protected override void AccumulateDeltas(byte[] data, int offset, int length, int count)
  {
    int num1 = (int) this.accumulatedL;
    int num2 = (int) this.accumulatedA;
    int num3 = (int) this.accumulatedB;
    for (int index = 0; index < count; ++index)
    {
      num1 = (int) (byte) ((int) data[offset] + num1);
      num2 = (int) (byte) ((int) data[offset + 1] + num2);
      num3 = (int) (byte) ((int) data[offset + 2] + num3);
      offset += 3;
    }
    this.accumulatedL = (byte) num1;
    this.accumulatedA = (byte) num2;
    this.accumulatedB = (byte) num3;
  }
}
