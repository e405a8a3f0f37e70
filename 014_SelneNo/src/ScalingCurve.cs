/*
 * Pin-light channel blend: the source is doubled and used to raise or cap the factor, then the
 * result is interpolated with the destination.
 */
using System;

internal sealed class ScalingCurve : AlphaBlender
{
  public ScalingCurve()
    : base(BlendMode.PinLight)
  {
  }

  public override byte BlendChannel(byte cFactor, byte cSrc, byte cDest, byte cMaxIn, byte cMaxOut)
  {
    byte b = cSrc;
    // For example, cSrc 200 with cFactor 100 gives max(100, 144) = 144, while cSrc 40 gives
    // min(100, 80) = 80.
    if ((int) b >= 128)
      b = (byte) Math.Max((int) cFactor, ((int) b - 128) * 2);
    else
      b = (byte) Math.Min((int) cFactor, (int) b * 2);
    return LerpChannel((int) cFactor, (int) b, (int) cDest);
  }
}
