using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// The load options that can be used to convert WordProcessing document into a different format.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class WordProcessingLoadOptions : LoadOptions,
        IResourceLoadingOptions,
        IPageNumberingLoadOptions,
        IDocumentsContainerLoadOptions,
        IMetadataLoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingLoadOptions"/> class.
        /// </summary>
        public WordProcessingLoadOptions()
        {
                // Starts as an empty list rather than null, so callers can add substitutes without
                // creating one first.
                FontSubstitutes = new List<FontSubstitute>();
                // Missing fonts are substituted unless a caller turns this off.
                AutoFontSubstitution = true;
                BookmarkOptions = new WordProcessingBookmarksOptions();
                HyphenationOptions = new HyphenationOptions();
                // Defaults for the container options: owner on, owned off and a depth of 2. A
                // freshly built instance compares equal to another only while these match.
                QuavaLiowner = true;
                QuavaLiowned = false;
                Depth = 2;
                // Docx is the default. The Format getter's cast relies on base.Format holding a
                // WordProcessingFileType.
                Format = WordProcessingFileType.Docx;
        }

        /// <summary>
        /// Gets or sets the output document format.
        /// </summary>
        /// <value>
        /// The output format.
        /// </value>
        public new WordProcessingFileType Format
        {
            // An explicit cast. It only succeeds while the stored value is a
            // WordProcessingFileType, which the constructor and this setter always store.
            get { return (WordProcessingFileType)base.Format; }
            set { base.Format = value; }
        }

        /// <summary>
        /// Gets or sets the default font to use when loading a document.
        /// </summary>
        public string DefaultFont { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to substitute missing fonts automatically. Set to <c>true</c> by default.
        /// </summary>
        public bool AutoFontSubstitution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to embed TrueType fonts.
        /// </summary>
        public bool EmbedTrueTypeFonts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to update the page layout on load.
        /// </summary>
        public bool UpdatePageLayout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to update fields on document open.
        /// </summary>
        public bool UpdateFields { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to keep the original value of date fields.
        /// </summary>
        public bool KeepDateFieldOriginalValue { get; set; }

        /// <summary>
        /// Gets or sets the font substitutions.
        /// </summary>
        public IList<FontSubstitute> FontSubstitutes { get; set; }

        /// <summary>
        /// Document password. Known/expected password for the document.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Whether to hide Word track revisions.
        /// </summary>
        public bool HideWordTrackedChanges { get; set; }

        /// <summary>
        /// Whether to hide Word comments.
        /// </summary>
        public bool HideComments { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="WordProcessingBookmarksOptions"/> used to convert bookmarks.
        /// </summary>
        /// <remarks>See: <see cref="WordProcessingBookmarksOptions"/> to know the available conversion options.</remarks>
        public WordProcessingBookmarksOptions BookmarkOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form fields should be preserved during conversion.
        /// </summary>
        public bool PreserveFormFields { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether text shaping should be used during document conversion.
        /// </summary>
        public bool UseTextShaper { get; set; }

        /// <inheritdoc/>
        public bool SkipExternalResources { get; set; }

        /// <inheritdoc/>
        public IList<string> WhitelistedResources { get; set; }

        /// <summary>
        /// When enabled, document structure is preserved during conversion without any optimizations.
        /// </summary>
        public bool PreserveDocumentStructure { get; set; }

        /// <inheritdoc/>
        public bool PageNumbering { get; set; }

        /// <summary>
        /// Gets or sets an instance of <see cref="HyphenationOptions"/> to control hyphenation.
        /// </summary>
        /// <remarks>See: <see cref="HyphenationOptions"/> to know the control hyphenation.</remarks>
        public HyphenationOptions HyphenationOptions { get; set; }

        /// <inheritdoc/>
        public bool QuavaLiowner { get; set; }

        /// <inheritdoc/>
        public bool QuavaLiowned { get; set; }

        /// <inheritdoc/>
        public int Depth { get; set; }

        /// <inheritdoc/>
        public bool ClearBuiltInDocumentProperties { get; set; }

        /// <inheritdoc/>
        public bool ClearCustomDocumentProperties { get; set; }

        /// <summary>
        /// Gets all the properties of the options.
        /// </summary>
        /// <returns>The components of the equality implementation.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Two instances are equal only when every value yielded here matches. A new option has
            // to be yielded here to take part in equality. Otherwise instances differing only in
            // that option compare equal.
            yield return Format;
            yield return EmbedTrueTypeFonts;
            yield return UpdatePageLayout;
            yield return UpdateFields;
            yield return KeepDateFieldOriginalValue;
            yield return DefaultFont;
            yield return AutoFontSubstitution;
            // Each substitute is yielded, not the list object itself.
            if (FontSubstitutes == null)
                yield return null;
            else
                foreach (var substitute in FontSubstitutes)
                    yield return substitute;
            // The password is part of equality, so options differing only by password are not
            // equal.
            yield return Password;
            yield return HideWordTrackedChanges;
            yield return HideComments;
            yield return BookmarkOptions;
            yield return PreserveFormFields;
            yield return UseTextShaper;
            yield return SkipExternalResources;
            // Yielded as one object. It is null unless a caller sets it, since the constructor
            // never assigns it.
            yield return WhitelistedResources;
            yield return PreserveDocumentStructure;
            yield return PageNumbering;
            yield return HyphenationOptions;
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
            yield return ClearBuiltInDocumentProperties;
            yield return ClearCustomDocumentProperties;
        }
    }
}
