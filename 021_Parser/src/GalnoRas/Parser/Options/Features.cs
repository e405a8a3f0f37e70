using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents a features.
    /// You can use this class to checking you license and available features.
    /// </summary>
    public sealed class Features
    {
        /// <summary>
        /// All feature checks are delegated to this validator, which is fixed for the object's
        /// lifetime.
        /// </summary>
        private readonly IValidator license;

        /// <summary>
        /// Initializes a new instance of the <see cref="Features"/> class.
        /// </summary>
        internal Features(IValidator license)
        {
            // Rejected here so every feature check can call the validator without its own null
            // test.
            if (license == null)
                throw new ArgumentNullException(ResourceStrings.azv(844085201));
            this.license = license;
        }

        /// <summary>
        /// Determines whether the featureName is supported or not.
        /// </summary>
        public bool IsFeatureSupported(string featureName) => this.license.IsValid(featureName);

        /// <summary>
        /// Determines whether the Text is supported or not.
        /// </summary>
        public bool Text => this.IsFeatureSupported(ResourceStrings.azv(844097990));

        /// <summary>
        /// Determines whether the TextPage is supported or not.
        /// </summary>
        public bool TextPage => this.IsFeatureSupported(ResourceStrings.azv(844097995));

        /// <summary>
        /// Determines whether the FormattedText is supported or not.
        /// </summary>
        public bool FormattedText => this.IsFeatureSupported(ResourceStrings.azv(844098582));

        /// <summary>
        /// Determines whether the FormattedTextPage is supported or not.
        /// </summary>
        public bool FormattedTextPage => this.IsFeatureSupported(ResourceStrings.azv(844098562));

        /// <summary>
        /// Determines whether the Search is supported or not.
        /// </summary>
        public bool Search => this.IsFeatureSupported(ResourceStrings.azv(844098618));

        /// <summary>
        /// Determines whether the Highlight is supported or not.
        /// </summary>
        public bool Highlight => this.IsFeatureSupported(ResourceStrings.azv(844098601));

        /// <summary>
        /// Determines whether the Structure is supported or not.
        /// </summary>
        public bool Structure => this.IsFeatureSupported(ResourceStrings.azv(844098777));

        /// <summary>
        /// Determines whether the Toc is supported or not.
        /// </summary>
        public bool Toc => this.IsFeatureSupported(ResourceStrings.azv(844098040));

        /// <summary>
        /// Determines whether the Container is supported or not.
        /// </summary>
        public bool Container => this.IsFeatureSupported(ResourceStrings.azv(844098235));

        /// <summary>
        /// Determines whether the Metadata is supported or not.
        /// </summary>
        public bool Metadata => this.IsFeatureSupported(ResourceStrings.azv(844075296));

        /// <summary>
        /// Determines whether the TextAreas are supported or not.
        /// </summary>
        public bool TextAreas => this.IsFeatureSupported(ResourceStrings.azv(844077331));

        /// <summary>
        /// Determines whether the Images are supported or not.
        /// </summary>
        public bool Images => this.IsFeatureSupported(ResourceStrings.azv(844098219));

        /// <summary>
        /// Determines whether the Hyperlinks are supported or not.
        /// </summary>
        public bool Hyperlinks => this.IsFeatureSupported(ResourceStrings.azv(844079033));

        /// <summary>
        /// Determines whether the Barcodes are supported or not.
        /// </summary>
        public bool Barcodes => this.IsFeatureSupported(ResourceStrings.azv(844077410));

        /// <summary>
        /// Determines whether the Tables are supported or not.
        /// </summary>
        public bool Tables => this.IsFeatureSupported(ResourceStrings.azv(844079002));

        /// <summary>
        /// Determines whether the ParseByTemplate is supported or not.
        /// </summary>
        public bool ParseByTemplate => this.IsFeatureSupported(ResourceStrings.azv(844077315));

        /// <summary>
        /// Determines whether the ParseForm is supported or not.
        /// </summary>
        public bool ParseForm => this.IsFeatureSupported(ResourceStrings.azv(844078985));

        /// <summary>
        /// Determines whether the Preview is supported or not.
        /// </summary>
        public bool Preview => this.IsFeatureSupported(ResourceStrings.azv(844077436));

        /// <summary>
        /// Determines whether the PagePreview is supported or not.
        /// </summary>
        public bool PagePreview => this.IsFeatureSupported(ResourceStrings.azv(844077826));

        /// <summary>
        /// Determines whether the Ocr is supported or not.
        /// </summary>
        public bool Ocr => this.IsFeatureSupported(ResourceStrings.azv(844077848));

        /// <summary>
        /// Determines whether the Worksheet is supported or not.
        /// </summary>
        public bool Worksheet => this.IsFeatureSupported(ResourceStrings.azv(844072768));
    }
}
