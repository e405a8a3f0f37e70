using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Bookmarks Options.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class WordProcessingBookmarksOptions : ValueObject
    {
        /// <summary>
        /// Represents an outline level of output gathered bookmarks. Valid values lie in a range [0-9].
        /// </summary>
        public int BookmarksOutlineLevel { get; set; }

        /// <summary>
        /// Represents an outline level of output document headings. Valid values lie in a range [0-9].
        /// </summary>
        public int HeadingsOutlineLevels { get; set; }

        /// <summary>
        /// Represents maximum count of outline header levels that are expanded on top level. Other headers are collapsed.
        /// </summary>
        public int ExpandedOutlineLevels { get; set; }

        /// <inheritdoc />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // There is no constructor, so all three levels start at 0. The setters do not check
            // the 0-9 range and store values as given. All three values take part in equality.
            yield return BookmarksOutlineLevel;
            yield return HeadingsOutlineLevels;
            yield return ExpandedOutlineLevels;
        }
    }
}
