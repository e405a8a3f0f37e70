using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Specifies the possible types of the index.
    /// </summary>
    [ComVisible(false)]
    public enum IndexType
    {
        /// <summary>
        /// Normal index.
        /// </summary>
        NormalIndex,

        /// <summary>
        /// Metadata index.
        /// </summary>
        MetadataIndex,

        /// <summary>
        /// Compact index.
        /// Represents modified indexing and searching process that allows index smaller between 10% and 60% in size in different cases.
        /// Default limit of concurrently using indexes with this option is 512.
        /// </summary>
        CompactIndex
    }
}
