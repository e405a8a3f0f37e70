namespace Aspose.PSD.FileFormats.Tiff
{
    /// <summary>
    /// A TIFF RATIONAL: an unsigned nominator over an unsigned denominator.
    /// </summary>
    public class TiffRational
    {
        private readonly uint nominator;
        private readonly uint denominator;

        public TiffRational(uint value) : this(value, 1)
        {
        }

        public TiffRational(uint nominator, uint denominator)
        {
            this.nominator = nominator;
            this.denominator = denominator;
        }

        public uint Nominator
        {
            get { return this.nominator; }
        }

        public uint Denominator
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
