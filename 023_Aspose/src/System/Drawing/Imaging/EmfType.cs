namespace System.Drawing.Imaging
{
    /// <summary>Specifies the type of an EMF or EMF+ metafile.</summary>
    public enum EmfType
    {
        /// <summary>
        /// Values start at 3 and must match the native metafile type codes, so they cannot be
        /// renumbered.
        /// </summary>
        EmfOnly = 3,

        EmfPlusOnly = 4,

        EmfPlusDual = 5
    }
}
