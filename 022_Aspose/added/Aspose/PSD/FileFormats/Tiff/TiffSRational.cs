namespace Aspose.PSD.FileFormats.Tiff
{
    /// <summary>
    /// A TIFF SRATIONAL: a signed nominator over a signed denominator.
    /// </summary>
    public class TiffSRational
    {
        private readonly int nominator;
        private readonly int denominator;

        public TiffSRational() : this(0, 1)
        {
        }

        public TiffSRational(int nominator, int denominator)
        {
            this.nominator = nominator;
            this.denominator = denominator;
        }

        public int Nominator
        {
            get { return this.nominator; }
        }

        public int Denominator
        {
            get { return this.denominator; }
        }

        /// <summary>
        /// Gets the value as a float.
        /// </summary>
        public float Value
        {
            get { return (float)this.ValueD; }
        }

        /// <summary>
        /// Gets the value as a double.
        /// </summary>
        public double ValueD
        {
            get { return (double)this.nominator / this.denominator; }
        }
    }
}
