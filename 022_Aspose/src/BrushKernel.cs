/// <summary>
/// Holds the square byte kernel of a round brush, rebuilt each time ApplyScalar sets the radius. It
/// also stores a combiner, vector and flag for callers. The constructor sets radius 1, so a kernel
/// exists from the start.
/// </summary>
internal sealed class BrushKernel : IEffectSettings {
    private double radius;
    public double ApplyScalar {
        get {
            return radius;
        }
        set {
            this.radius = value;
            this.BuildKernel();
        }
    }
    private void BuildKernel() {
        int row;
        // Half the radius, never below 1, sets how far the kernel reaches from its centre.
        double halfRadius = System.Math.Max(1d, radius / 2d);
        int i, size, extent;
        int offset = 0;
        // Example: radius 6 gives halfRadius 3, extent 3 and a 7 by 7 kernel. Radius 1 is clamped
        // to halfRadius 1, which gives extent 1 and a 3 by 3 kernel.
        extent = (int)System.Math.Round(halfRadius + 0.01);
        size = (int)System.Math.Round(extent * 2 + 1d);
        kernel = new byte[size][];
        for (i = 0; i < kernel.Length; i++) {
            kernel[i] = new byte[size];
        }
        // Only cells within distance halfRadius+1 of the centre are written. Each gets
        // 255*(halfRadius - distance), clamped to 0..255. For halfRadius 1 the centre gets 255 and
        // every other cell stays 0.
        double limit = (halfRadius + 1) * (halfRadius + 1);
        for (row = -extent; row <= extent; row++)
            for (int column = -extent; column <= extent; column++) {
                if (column * column + row * row <= limit) {
                    kernel[row + extent][column + extent] = (byte)System.Math.Min(255, System.Math.Max(0, 255 * (halfRadius - System.Math.Sqrt(column * column + row * row + offset))));
                }
            }
    }
    private byte[][] kernel;
    public byte[][] Kernel {
        get {
            return kernel;
        }
    }
    private double[] vector;
    private ICombiner combiner;
    private bool flag = true;
    public ICombiner ApplyCombiner {
        get {
            return this.combiner;
        }
        set {
            this.combiner = value;
        }
    }
    public bool ApplyFlag {
        get {
            return flag;
        }
        set {
            this.flag = value;
        }
    }
    public double[] ApplyVector {
        get {
            return vector;
        }
        set {
            this.vector = value;
        }
    }
    public BrushKernel() {
        this.ApplyScalar = 1;
    }
}
