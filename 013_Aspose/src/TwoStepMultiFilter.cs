/*
 * Holds a subsampling description and two integer settings, fixed at construction, as the state of
 * a byte transform.
 */
using Aspose.Drawing.Imaging;

internal sealed class TwoStepMultiFilter : IByteTransform
{
  private readonly SubsamplingInfo subsampling;
  private readonly int first;
  private readonly int second;

  public TwoStepMultiFilter(SubsamplingInfo subsampling, int first, int second)
  {
    this.subsampling = subsampling;
    this.first = first;
    this.second = second;
  }
}
