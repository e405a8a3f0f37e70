namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The EMFBitFix28To4 class represents a 28.4 fixed-point number
    /// </summary>
    public sealed class EmfBitFix28To4
        : EmfObject
    {
        /// <summary> The integer value of the 28.4 fixed-point number </summary>
        private int intValue; // int

        /// <summary> The fractional value of the 28.4 fixed-point number </summary>
        private int fracValue; // int

        /// <summary> The float value of the 28.4 fixed-point number </summary>
        private float floatValue; // float

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfBitFix28To4" /> class.
        /// </summary>
        /// <param name="dwordData">EMF record parameter</param>
        public EmfBitFix28To4( int dwordData )
        {
            // The whole DWORD is decoded here. Afterwards only the IntVal and FracValue setters
            // change the fields, and each setter recomputes Value.
            this.FromInt(dwordData);
        }

        /// <summary>
        /// Gets or sets <see cref="EmfBitFix28To4.intValue"/> and keeps the consistency with another properties
        /// </summary>
        /// <value>Integer value of the number</value>
        public int IntVal
        {
            get
            {
                return this.intValue;
            }

            set
            {
                this.intValue = value;
                // Value is recomputed on every set, so setting IntVal and FracValue one after the
                // other leaves Value matching the latest pair.
                this.floatValue = (float)( this.intValue + ( this.fracValue / 16d ) );
            }
        }

        /// <summary>
        /// Sets <see cref="EmfBitFix28To4.fracValue"/> and keeps the consistency with another properties
        /// </summary>
        /// <value>An fractional of the number</value>
        public int FracValue
        {
            get
            {
                return this.fracValue;
            }

            set
            {
                this.fracValue = value;
                // FracValue is not limited to 0..15 here. For example, IntVal 1 with FracValue 20
                // gives Value 2.25.
                this.floatValue = (float)( this.intValue + ( this.fracValue / 16d ) );
            }
        }

        /// <summary>
        /// Gets the float value of the number.
        /// </summary>
        /// <value>The value.</value>
        public float Value
        {
            get
            {
                return this.floatValue;
            }
        }

        /// <summary>
        /// Sets the values of the number from an int variable.
        /// </summary>
        /// <param name="num">The num.</param>
        private void FromInt( int num )
        {
            // r = dwordData and 15
            // y = dwordData shr 4
            // v = y + (r / 16)
            this.intValue = num >> 4;
            // The >> on int is arithmetic, so the sign is kept. 0x25 gives IntVal 2, FracValue 5,
            // Value 2.3125. -1 gives IntVal -1, FracValue 15, Value -0.0625.
            this.fracValue = num & 0xF;
            this.floatValue = (float)( this.intValue + ( this.fracValue / 16d ) );
        }
    }
}
