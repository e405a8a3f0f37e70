/// <summary>
/// A Lanczos resampling kernel with radius 3: for |x| below 3 it returns sinc(x) times sinc(x/3),
/// using the normalized sinc sin(πx)/(πx), and 0 beyond that.
/// </summary>
internal sealed class WindowedSincFilter : ResampleFilter2
    {
        public WindowedSincFilter()
            : base()
        {
            SetRadius(3d);
        }

        public override double Apply(double x)
        {
            if (x < 0.0)
            {
                x = -x;
            }
            if (x < 3.0)
            {
                return WindowedSincFilter.Sinc(x) * WindowedSincFilter.Sinc(x / 3.0);
            }
            return 0.0;
        }

        private static double Sinc(double x)
        {
            // Near zero the limit 1 is returned, avoiding the division 0/0.
            if (System.Math.Abs(x) > 1E-08)
            {
                x *= 3.1415926535897931;
                return System.Math.Sin(x) / x;
            }
            return 1.0;
        }
    }
