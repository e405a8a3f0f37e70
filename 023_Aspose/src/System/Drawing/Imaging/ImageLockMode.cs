namespace System.Drawing.Imaging
{
    /// <summary>Specifies the attributes of the pixel data contained in an <see cref="T:System.Drawing.Imaging.BitmapData" /> object.</summary>
    public enum ImageLockMode
    {
        /// <summary>
        /// ReadWrite equals ReadOnly | WriteOnly, so the values act as combinable bits.
        /// </summary>
        ReadOnly = 1,

        WriteOnly = 2,

        ReadWrite = 3,

        UserInputBuffer = 4
    }
}
