internal sealed partial class KernelResampler
{
	/// <summary>
	/// Binds a grid to the four ChannelFunction samplers. Each one interpolates the block at cell
	/// (3,3), either at the given point or shifted by -1 in x, in y, or in both.
	/// </summary>
	private sealed class PatchEvaluator
	{
		public PatchGrid Grid;

		internal double[] SampleCenter(double a, double b)
		{
			return Grid.Interpolate(3, 3, a, b);
		}

		internal double[] SampleLeft(double a, double b)
		{
			return Grid.Interpolate(3, 3, checked(a - 1.0), b);
		}

		internal double[] SampleLowerLeft(double a, double b)
		{
			double c = a - 1.0;
			checked
			{
				return Grid.Interpolate(3, 3, c, b - 1.0);
			}
		}

		internal double[] SampleBelow(double a, double b)
		{
			double g = b;
			checked
			{
				return Grid.Interpolate(3, 3, a, g - 1.0);
			}
		}
	}
}
