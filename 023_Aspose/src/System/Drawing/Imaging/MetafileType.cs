namespace System.Drawing.Imaging
{
    /// <summary>Specifies the type of a Windows-format metafile or of an enhanced format metafile.</summary>
    public enum MetafileType
    {
        /// <summary>
        /// Emf through EmfPlusDual share values with EmfType, so the two enums can be cast into
        /// each other.
        /// </summary>
        Invalid = 0,

        Wmf = 1,

        WmfPlaceable = 2,

        Emf = 3,

        EmfPlusOnly = 4,

        EmfPlusDual = 5
    }
}
