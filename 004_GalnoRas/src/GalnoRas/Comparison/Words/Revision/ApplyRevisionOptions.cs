using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Words.Revision
{
    /// <summary>
    /// The apply revision options
    /// </summary>
    [ComVisible(false)]
    public class ApplyRevisionOptions
    {
        /// <summary>
        /// Entries are matched to document revisions by revision group.
        /// </summary>
        private List<RevisionInfo> changes;

        /// <summary>
        /// Any value other than None makes ApplyRevisionChanges accept or reject every revision and
        /// ignore Changes.
        /// </summary>
        private RevisionAction commonHandler;

        /// <summary>Gets or sets the changes.</summary>
        /// <value>The changes.</value>
        public List<RevisionInfo> Changes { get => changes; set => changes = value; }

        /// <summary>Gets or sets the common handler.</summary>
        /// <value>The common handler.</value>
        public RevisionAction CommonHandler { get => commonHandler; set => commonHandler = value; }
    }
}
