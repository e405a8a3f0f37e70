  /*
   * Computes a symmetric piecewise-cubic weight of a distance, nonzero only for distances below 2.
   */
  using System;

  internal sealed class CubicKernel : Kernel
  {
    public CubicKernel()
    {
      fffc(2d);
    }

    public override double Weight(double a)
    {
      double distance = Math.Abs(a);
      double squared = distance * distance;
      double cubed = squared * distance;
      if (distance < 1d)
      {
        // At distance 0 this gives 8/9, and at distance 1 both branches give 1/18, so the two
        // pieces join there.
        return (7d * cubed - 12d * squared + 16d / 3d) / 6d;
      }
      if (distance < 2d)
      {
        return (-7d / 3d * cubed + 12d * squared - 20d * distance + 32d / 3d) / 6d;
      }
      return 0d;
    }
  }
