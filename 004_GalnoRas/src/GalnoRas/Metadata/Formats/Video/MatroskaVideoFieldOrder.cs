namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are sparse: 0, 1, 2, 6, 9 and 14. A byte such as 3 casts without error yet matches no
    /// named member.
    /// </summary>
    [ComVisible(false)]
    public enum MatroskaVideoFieldOrder : byte
    {
        /// <summary>
        /// Progressive frames.
        /// </summary>
        Progressive = 0,

        /// <summary>
        /// Interlaced frames, top field first.
        /// </summary>
        Tff = 1,

        /// <summary>
        /// Unknown field order.
        /// </summary>
        Undetermined = 2,

        /// <summary>
        /// Interlaced frames, bottom field first.
        /// </summary>
        Bff = 6,

        /// <summary>
        /// Interlaced frames, bottom field first, fields swapped.
        /// </summary>
        BffSwapped = 9,

        /// <summary>
        /// Interlaced frames, top field first, fields swapped.
        /// </summary>
        TffSwapped = 14
    }
}
