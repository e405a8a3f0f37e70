namespace ZenbeMex
{
    /// <summary>
    /// Reads a numeric value from a property set.
    /// </summary>
    internal sealed class NumericPropertyReader : PropertyReader
    {
        public NumericPropertyReader(PropertySource source) : base(source)
        {
        }

        /// <summary>
        /// This unboxing cast throws InvalidCastException unless the stored property is a boxed
        /// double.
        /// </summary>
        internal double GetValue()
        {
            return (double)GetProperty(PropertyId.Value);
        }
    }
}
