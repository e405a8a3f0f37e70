/*
 * Holds one PNG text chunk as entries in the inherited key-value store. The keyword is saved under
 * the fixed key "Keyword", and the text is saved under a key equal to the keyword itself. Known
 * keywords are described as read-only properties that map to common tags.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents PNG image text chunk.
    /// </summary>
    [ComVisible(false)]
    public class PngTextChunk : CustomPackage
    {
        /// <summary>
        /// Setting the keyword here, before anything else, gives Text and SetText the key they
        /// need.
        /// </summary>
        internal PngTextChunk(string keyword) : base(MetadataType.Png) { this.SetKeyword(keyword); }

        /// <summary>
        /// Gets the keyword.
        /// </summary>
        public string Keyword { get { return this.GetValue("Keyword").ToClass<string>(); } }
        private void SetKeyword(string value) { this.SetValue("Keyword", (object)value); }
        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get { return this.GetValue(Keyword).ToClass<string>(); } }
        /// <summary>
        /// The key is the keyword itself. For example, keyword "Author" stores the text under
        /// "Author", which matches the "Author" descriptor below.
        /// </summary>
        internal void SetText(string value) { this.SetValue(Keyword, (object)value); }
        #region IEnumerable
        /// <summary>
        /// Each descriptor names a keyword that a chunk's text may be stored under and ties it to a
        /// tag. All are read-only and yielded lazily.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Title);
            yield return new PropertyDescriptor("Author", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Creator);
            yield return new PropertyDescriptor("Description", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Description);
            yield return new PropertyDescriptor("Copyright", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Legal.Copyright);
            yield return new PropertyDescriptor("Creation Time", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor("Software", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Tool.Software);
            yield return new PropertyDescriptor("Disclaimer", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Legal.UsageTerms);
            // "Source" maps to the hardware tag, not a content tag.
            yield return new PropertyDescriptor("Source", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Tool.Hardware);
            yield return new PropertyDescriptor("Comment", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Comment);
        }
        #endregion
    }
}
