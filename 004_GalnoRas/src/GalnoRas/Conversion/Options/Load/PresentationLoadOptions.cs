using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// LoadOptions for Impress files(.odp)
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.Options.Load.LoadOptions" />
    /// <seealso cref="GalnoRas.Conversion.Contracts.IResourceLoadingOptions" />
    /// <seealso cref="GalnoRas.Conversion.Contracts.IDocumentsContainerLoadOptions" />
    /// <seealso cref="GalnoRas.Conversion.Contracts.IMetadataLoadOptions" />
    [Serializable]
    [ComVisible(false)]
    public class PresentationLoadOptions : LoadOptions, IResourceLoadingOptions, IDocumentsContainerLoadOptions, IMetadataLoadOptions
    {
        /// <summary>
        /// This array is reachable only through the internal accessors below, yet it still takes
        /// part in equality.
        /// </summary>
        private string[] _exportSlideIndices;

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationLoadOptions"/> class.
        /// </summary>
        public PresentationLoadOptions()
        {
            // FontSubstitutes starts as an empty list rather than null. WhitelistedResources has
            // no initializer and stays null until assigned.
            FontSubstitutes = new List<FontSubstitute>();
            // By default, hidden slides are shown.
            ShowHiddenSlides = true;
            // The defaults are owner converted, owned objects not converted and depth 2. These are
            // the reverse of the PST defaults, where the owner flags are fixed.
            QuavaLiowner = true;
            QuavaLiowned = false;
            Depth = 2;
        }

        /// <summary>
        /// A type of a loaded document.
        /// </summary>
		public new PresentationFileType Format
        {
            get => (PresentationFileType)base.Format;
            // Unlike the PST options, this setter accepts any PresentationFileType without
            // checking it.
            set => base.Format = value;
        }
        /// <summary>
        /// Gets or sets the font name that is used to substitute unavailable fonts.
        /// </summary>
        /// <value>
		/// The default font.
        /// </value>
        public string DefaultFont { get; set; }
        /// <summary>
        /// Gets or sets the font substitutes.
        /// </summary>
        /// <value>
        /// The font substitutes.
        /// </value>
        public IList<FontSubstitute> FontSubstitutes { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates password for opening encrypted presentation.
        /// </summary>
        /// <value>
        /// Password for presentation
        /// </value>
        public string Password { get; set; }
        /// <summary>
        /// Gets or sets a value indicates whether hide comments.
        /// </summary>
        /// <value>
        /// true to hide comments, otherwise, false.
        /// </value>
        public bool HideComments { get; set; }
        /// <summary>
        /// Gets or sets a value indicates show hidden slides.
        /// </summary>
        /// <value>
        /// true to show hidden slides, otherwise, false.
        /// </value>
        public bool ShowHiddenSlides { get; set; }

        /// <summary>
        /// Gets or sets a value whether presentation external resources should be skipped.
        /// </summary>
        /// <value>
        /// true to skip resources, otherwise, false.
        /// </value>
        public bool SkipExternalResources { get; set; }
        /// <summary>
        /// Gets or sets list of URI's the resource can be resolved from special converter. 
        /// </summary>
        /// <value>
        /// The whitelist of resource paths.
        /// </value>
        public IList<string> WhitelistedResources { get; set; }

        internal string[] GetResourceArray() => _exportSlideIndices;

        internal void SetResourceArray(string[] value) => _exportSlideIndices = value;

        /// <summary>
        /// Gets or sets a value indicates whether to convert document owners.
        /// </summary>
        /// <value>
        /// true if convert document owners, otherwise, false.
        /// </value>
        public bool QuavaLiowner { get; set; }

        /// <summary>
        /// Gets or sets a value indicates whether to convert document owned objects.
        /// </summary>
        /// <value>
        /// true if convert document owned objects, otherwise, false.
        /// </value>
        public bool QuavaLiowned { get; set; }

        /// <summary>
        /// Gets or sets a value indicates descending depth of documents.
        /// </summary>
        /// <value>
        /// Get or Sets a value indicates descending depth of documents.
        /// </value>
        public int Depth { get; set; }

        /// <summary>
        /// Both clearing flags default to false, so metadata is kept unless one of them is set.
        /// </summary>
        public bool ClearBuiltInDocumentProperties { get; set; }

        public bool ClearCustomDocumentProperties { get; set; }

        /// <summary>
        /// Password is part of equality, so two option sets that differ only by password are not
        /// equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return DefaultFont;
            // Each font substitute is yielded, not the list object itself. WhitelistedResources and
            // the resource array are yielded as the objects themselves, so how they compare is left
            // to the base equality logic.
            if (FontSubstitutes == null)
                yield return null;
            else
                foreach (var substitute in FontSubstitutes)
                    yield return substitute;
            yield return Password;
            yield return HideComments;
            yield return ShowHiddenSlides;
            yield return SkipExternalResources;
            yield return WhitelistedResources;
            // The internal array is included even though no public member exposes it.
            yield return GetResourceArray();
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
            yield return ClearBuiltInDocumentProperties;
            yield return ClearCustomDocumentProperties;
        }
    }
}
