using System;

namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Provided info about change type of a comparison. 
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// No changes were made.
        /// </summary>
        None = 0,

        /// <summary>
        /// The modified.
        /// </summary>
        Modified = 1,

        /// <summary>
        /// The inserted.
        /// </summary>
        Inserted = 2,

        /// <summary>
        /// The deleted.
        /// </summary>
        Deleted = 3,

        /// <summary>
        /// The added.
        /// </summary>
        Added = 4,

        /// <summary>
        /// The not modified.
        /// </summary>
        NotModified = 5,

        /// <summary>
        /// The style changed.
        /// </summary>
        StyleChanged = 6,

        /// <summary>
        /// The resized.
        /// </summary>
        Resized = 7,

        /// <summary>
        /// The moved.
        /// </summary>
        Moved = 8,

        /// <summary>
        /// The moved and resized.
        /// </summary>
        MovedAndResized = 9,

        /// <summary>
        /// The shifted and resized.
        /// </summary>
        ShiftedAndResized = 10,
    }
}
