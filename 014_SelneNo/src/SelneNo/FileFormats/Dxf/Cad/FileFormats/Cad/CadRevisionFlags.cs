namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
    /// <summary>
    /// Control point structure.
    /// </summary>
    internal sealed class CadRevisionFlags
    {
        /// <summary>
        /// Writing direction in ANSI words and Unicode strings.
        /// </summary>
        private byte flagOne;
        /// <summary>
        /// Number of OBJECTS data sections in the Standard OLE container. This field is not valid for R15.
        /// </summary>
        private byte flagTwo;
        /// <summary>
        /// Number of extra strings in the Standard OLE container. This field is not valid for R15.
        /// </summary>
        private byte flagThree;

        /// <summary>
        /// Gets or sets the control points flags.
        /// </summary>
        /// <returns>Control points point flags.</returns>
        public byte GetFlagOne()
        {
            // Plain byte holders with no validation; any value 0 to 255 is kept as given.
            return this.flagOne;
        }

        /// <summary>
        /// Sets the control points flags.
        /// </summary>
        /// <param name="value">New sontrol points flags value.</param>
        public void SetFlagOne(byte value)
        {
            this.flagOne = value;
        }

        /// <summary>
        /// Gets or sets the number of object data sections in OLE container.
        /// </summary>
        /// <returns>Number of object data sections value.</returns>
        public byte GetFlagTwo()
        {
            return this.flagTwo;
        }

        /// <summary>
        /// Sets the number of object data sections in OLE container.
        /// </summary>
        /// <param name="value">Number of objects data section value.</param>
        public void SetFlagTwo(byte value)
        {
            this.flagTwo = value;
        }

        /// <summary>
        /// Gets or sets the number of additible strings in OLE container.
        /// </summary>
        /// <returns>Number of additional string value.</returns>
        public byte GetFlagThree()
        {
            return this.flagThree;
        }

        /// <summary>
        /// Sets the number of additional strings in OLE container.
        /// </summary>
        /// <param name="value">Number of aditional object strings.</param>
        public void SetFlagThree(byte value)
        {
            this.flagThree = value;
        }
    }
}
