/// <summary>
/// Base for the weighting functions used when resizing. Subclasses provide Weight and set their own
/// support radius. CreateForType maps each handled resize type to a new kernel instance and rejects
/// every other type.
/// </summary>
internal abstract class ResizeKernel
    {
        /// <summary>
        /// Stays 0 until a subclass calls SetSupport.
        /// </summary>
        private double support;
        public abstract double Weight(double distance);
        protected ResizeKernel() { }
        public double GetSupport() => this.support;
        protected void SetSupport(double value) => this.support = value;

        /// <summary>
        /// Each call returns a new kernel. For example, SinC gives a Lanczos3Kernel and Mitchell
        /// gives a CubicFilterKernel.
        /// </summary>
        public static ResizeKernel CreateForType(SelneNo.ResizeType resizeType)
        {
            ResizeKernel kernel = null;
            switch (resizeType)
            {
                case SelneNo.ResizeType.CatmullRom:
                    kernel = new CubicSplineKernel2();
                    break;
                case SelneNo.ResizeType.CubicConvolution:
                    kernel = new CubicConvolutionKernel();
                    break;
                case SelneNo.ResizeType.CubicBSpline:
                    kernel = new CubicSplineKernel();
                    break;
                case SelneNo.ResizeType.Mitchell:
                    kernel = new CubicFilterKernel();
                    break;
                case SelneNo.ResizeType.SinC:
                    kernel = new Lanczos3Kernel();
                    break;
                case SelneNo.ResizeType.Bell:
                    kernel = new BellKernel();
                    break;
                default:
                    // The exception message is the resize type's name followed by a suffix taken
                    // from the string table.
                    throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522538262), resizeType.ToString() + StringTable.GetString(1522538267));
            }
            return kernel;
        }
    }
