using System.Runtime.InteropServices;
using ZenbeMex;

namespace GalnoRas.Comparison.Words.Revision
{
    /// <summary>
    /// The revision info
    /// </summary>
    [ComVisible(false)]
    public class RevisionInfo
    {
        /// <summary>
        /// GetRevisions sets this to None. Set it to Accept or Reject to change the matching
        /// revisions.
        /// </summary>
        private RevisionAction action;
        /// <summary>
        /// Text is null for ungrouped revisions.
        /// </summary>
        private string text;
        private string author;
        private RevisionType type;
        /// <summary>
        /// ApplyRevisionChanges uses this group to find the document revisions the entry applies
        /// to. It is null for ungrouped revisions.
        /// </summary>
        private RevisionGroup group;

        /// <summary>Gets or sets the action.</summary>
        /// <value>The action.</value>
        public RevisionAction Action { get => action; set => action = value; }

        /// <summary>Gets the text.</summary>
        /// <value>The text.</value>
        public string Text => this.text;

        internal void SetText(string text) => this.text = text;

        /// <summary>Gets the author.</summary>
        /// <value>The author.</value>
        public string Author => this.author;

        internal void SetAuthor(string author) => this.author = author;

        /// <summary>Gets the type.</summary>
        /// <value>The type.</value>
        public RevisionType Type => this.type;

        internal void SetType(RevisionType type) => this.type = type;

        internal RevisionGroup GetRevisionGroup() => this.group;

        internal void SetRevisionGroup(RevisionGroup revisionGroup) => this.group = revisionGroup;
    }
}
