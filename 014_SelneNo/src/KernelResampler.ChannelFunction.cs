internal sealed partial class KernelResampler
{
	/// <summary>
	/// Maps an x, y position to four channel values; PatchEvaluator supplies the instances.
	/// </summary>
	public delegate double[] ChannelFunction(double p0, double p1);
}
