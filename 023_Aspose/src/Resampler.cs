/*
 * Picks a scaling kernel from the scale ratios and passes the data to the resampler that
 * DefaultResamplerFactory creates for it.
 */
using System;

internal sealed class Resampler : ISequenceTransform
{
  public Resampler()
  {
  }

  public long[] Transform(long[] data, int width, int newWidth, int newHeight)
  {
    if (data == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405619562));
    }
    if (width == 0 && data.Length != 0)
    {
      throw new DecodeException5(ResourceStrings.GetString(-1405619856));
    }
    SampleGrid grid = new SampleGrid(data, width);
    double num = (double)newWidth / (double)grid.lvc();
    double num2 = (double)newHeight / (double)grid.lvd();
    // Wbrf needs both ratios to be at least 3; for example lvc 100 to newWidth 400 and lvd 50 to
    // newHeight 100 gives 4 and 2, so Lanczos3 is used.
    ISequenceTransform transform = ((!(num >= 3.0) || !(num2 >= 3.0)) ? new DefaultResamplerFactory().CreateAsyncResampler(ScalingKernel.Lanczos3) : new DefaultResamplerFactory().CreateAsyncResampler(ScalingKernel.Wbrf));
    if (transform == null)
    {
      return null;
    }
    return transform.Transform(data, width, newWidth, newHeight);
  }

}
