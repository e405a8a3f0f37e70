namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// Represents value in 28.4 fixed point format.
    /// </summary>
    public sealed class EmfBitFix28To4 : EmfObject
    {
        // low word bits [0..3] fract part
        // [...] [31-4=27] integer part
        int intPart;
    
        int fracPart;
        /// <summary>
        /// Cached result of intPart + fracPart/16; every setter must recompute it or Value goes
        /// stale.
        /// </summary>
        float number;
        
        /// <summary>
        /// Gets or sets Integer Part of value in 28.4 format.
        /// </summary>
        public int IntVal
        {
            get { return intPart; }
            set
            {
                intPart = value;
                // Keeps the cached float in step with the new integer part, using the current
                // fraction.
                number = (float)(intPart + (fracPart / 16.0));
            }
        }

        /// <summary>
        /// Gets or sets fractional part of value in 28.4 format.
        /// </summary>
        public int FracValue
        {
            get { return fracPart; }
            set
            {
                // The value is not range-checked, so 20 adds 1.25 rather than staying below 1.
                fracPart = value;
                number = (float)(intPart + (fracPart / 16.0));
            }
        }
        
        /// <summary>
        /// Gets float point value of value in 28.4 format.
        /// </summary>
        public float Value { get { return number; } }
        
        /// <summary>
        /// Takes the whole 32-bit 28.4 word, for example 0x25 gives 2 + 5/16 = 2.3125.
        /// </summary>
        public EmfBitFix28To4(int dwordData)
        {
            Parse(dwordData);
        }
        
        private void Parse(int data)
        {
            // Arithmetic shift keeps the sign, so -1 gives intPart -1 and fracPart 15, which is -1
            // + 15/16 = -0.0625, exactly -1/16.
            intPart = data >> 4;
            fracPart = data & 0x0F;
            // A float holds 24 mantissa bits, so integer parts with more significant bits than
            // that are rounded.
            number = (float)(intPart + (fracPart / 16.0));
        }
    }
}
