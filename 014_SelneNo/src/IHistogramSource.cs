/// <summary>
/// Returns an int array of histogram counts for one channel inside a rectangle, given the number of
/// bins and a sampling step.
/// </summary>
internal interface IHistogramSource
{
    int[] GetHistogram(int channel, int bins, int step, SelneNo.Rectangle area);
}
