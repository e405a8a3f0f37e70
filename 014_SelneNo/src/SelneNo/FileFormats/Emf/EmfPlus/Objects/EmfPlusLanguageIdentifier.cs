using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents language code and dialect code values for a culture
    /// </summary>
    public sealed class EmfPlusLanguageIdentifier : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Language identifier
        /// </summary>
        private EmfPlusLanguageIdentifierType value;
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public EmfPlusLanguageIdentifierType Value
        {
            // In a getter, value names the field. The setter needs this.value because its
            // parameter shadows the field.
            get { return value; }
            set { this.value = value; }
        }
    }
}
