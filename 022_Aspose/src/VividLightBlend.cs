/// <summary>
/// Applies vivid light to one channel. A source below 128 burns the backdrop using twice the source
/// value; a higher source dodges it using twice its excess over 128. The result is scaled to 0–255,
/// rounded, and blended by jsb with the alpha and the original bytes.
/// </summary>
internal sealed class VividLightBlend : BlendModeBase
{
  public VividLightBlend()
    : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.VividLight)
  {
  }

  public override byte BlendChannel(byte backdropByte, byte sourceByte, byte originalBackdropByte, byte originalSourceByte, byte alpha)
  {
    int value;
    double num;
    // For example, backdrop 200 with source 64 gives value 128 and 1 − 55/128 ≈ 0.570, which
    // scales to 145. Source 0 maps straight to 0, and source 255 maps straight to 1.
    if (sourceByte < 128)
    {
      value = sourceByte * 2;
      if (value == 0)
        num = 0.0;
      else
        num = System.Math.Max(1.0 - (double)(byte.MaxValue - backdropByte) / (double)value, 0.0);
    }
    else
    {
      value = 2 * (sourceByte - 128);
      if (value == 254)
        num = 1.0;
      else
        num = System.Math.Min((double)backdropByte / (double)(byte.MaxValue - value), 1.0);
    }
    return jsb(backdropByte, (byte)System.Math.Round(num * (double)byte.MaxValue), originalSourceByte, alpha, originalBackdropByte);
  }
}
