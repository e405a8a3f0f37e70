/*
 * Child node holding a name, a title, a Guid identifier and optional ParagraphFormat4 metadata.
 * Lazy defaults mean the name, title and metadata getters never return null.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class FieldMarker : ChildNode2
    {
        private ParagraphFormat4 metadata;
        private string name;
        private string title;
        /// <summary>
        /// Reads as Guid.Empty until SetIdentifier is called.
        /// </summary>
        private System.Guid identifier = System.Guid.Empty;
        public FieldMarker()
        {
        }
        public sealed override ChildNode2 Clone()
        {
            // The clone's metadata is replaced with this.metadata.Clone(), so the two nodes do not
            // hold the same metadata reference. When there is no metadata, none is created.
            FieldMarker clone = (FieldMarker)base.Clone();
            if (this.metadata != null)
            {
                clone.metadata = this.metadata.Clone();
            }
            return clone;
        }
        internal ParagraphFormat4 GetMetadata()
        {
            if (this.metadata == null)
            {
                // Metadata is created on first access, so merely reading it attaches an empty
                // format that later clones will also copy.
                this.metadata = new ParagraphFormat4();
            }
            return this.metadata;
        }
        internal System.Guid GetIdentifier()
        {
            return this.identifier;
        }
        internal void SetIdentifier(System.Guid value)
        {
            this.identifier = value;
        }
        internal string GetTitle()
        {
            if (this.title == null)
            {
                // A null title, including one passed to SetTitle, reads back as the empty string;
                // GetName behaves the same way.
                this.title = string.Empty;
            }
            return this.title;
        }
        internal void SetTitle(string value)
        {
            this.title = value;
        }
        internal string GetName()
        {
            if (this.name == null)
            {
                this.name = string.Empty;
            }
            return this.name;
        }
        internal void SetName(string value)
        {
            this.name = value;
        }
    }
}
