/*
 * Pin light per channel: if b is below 128 the value is min(a, 2b), otherwise max(a, 2(b−128)),
 * then jsb combines it with the other inputs. Example: a=200, b=60 gives 120; b=200 gives 200.
 */
using Aspose.PSD.FileFormats.Core.Blending;
using System;

internal sealed class PinLightBlend : BlendModeBase
{
  public PinLightBlend() : base(BlendMode.PinLight)
  {
  }

  public override byte ComputeChannel(byte a, byte b, byte c, byte g, byte k)
  {
    int val1_1 = b < 128 ? Math.Min((int) a, (int) b * 2) : Math.Max((int) a, ((int) b - 128) * 2);
    if (val1_1 < 0)
      val1_1 = 0;
    else if (val1_1 > (int) byte.MaxValue)
      val1_1 = (int) byte.MaxValue;
    byte srcColor = (byte) val1_1;
    return this.jsb(a, srcColor, g, k, c);
  }
}
