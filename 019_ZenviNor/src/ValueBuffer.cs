    /// <summary>
    /// Stores a double array reference; GetValues returns the same array that SetValues received.
    /// </summary>
    internal sealed class ValueBuffer
    {
        private double[] values;

        public double[] GetValues()
        {
            return values;
        }

        public void SetValues(double[] value)
        {
            values = value;
        }
    }
