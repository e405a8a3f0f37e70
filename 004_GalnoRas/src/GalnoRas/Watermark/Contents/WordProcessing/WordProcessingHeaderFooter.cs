using GalnoRas.Watermark.Options.WordProcessing;
using GalnoRas.Watermark.Watermarks.Results;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Represents Word Processing header/footer part.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WordProcessingHeaderFooter : ContentPart
    {
        private HeaderFooterBinding headerFooter;
        private OfficeHeaderFooterType headerFooterType;
        private WordProcessingSection section;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingHeaderFooter"/> class.
        /// </summary>
        /// <param name="headerFooterType">The <see cref="OfficeHeaderFooterType"/> type of Header/Footer to initialize.</param>
        /// <param name="word">The <see cref="WordProcessingSection"/> that conatins Header/Footer.</param>
        /// <param name="applier">The watermark applier.</param>
        /// <param name="headerFooter">The binding to the underlying header/footer.</param>
        internal WordProcessingHeaderFooter(OfficeHeaderFooterType headerFooterType, WordProcessingSection word, IWatermarkApplier applier, HeaderFooterBinding headerFooter)
            : base(word, applier)
        {
            this.HeaderFooterType = headerFooterType;
            this.Section = word;
            SetAdapter(headerFooter);
        }

        internal HeaderFooterBinding GetAdapter()
        {
            return headerFooter;
        }

        private void SetAdapter(HeaderFooterBinding value)
        {
            headerFooter = value;
        }

        /// <summary>
        /// Gets the <see cref="OfficeHeaderFooterType"/> type of Header/Footer.
        /// </summary>
        public OfficeHeaderFooterType HeaderFooterType { get => headerFooterType; private set => headerFooterType = value; }

        /// <summary>
        /// Gets the <see cref="WordProcessingSection"/> that conatins current Header/Footer.
        /// </summary>
        public WordProcessingSection Section { get => section; private set => section = value; }

        /// <summary>
        /// Gets or sets the value indicating whether this Header/Footer is linked to the previous one.
        /// </summary>
        public bool IsLinkedToPrevious
        {
            // A header/footer that does not exist in the native document reports as linked to the
            // previous one.
            get => GetAdapter().GetHeaderFooter() != null ? GetAdapter().GetHeaderFooter().IsLinkedToPrevious : true;
            set
            {
                HeaderFooterBinding adapter = GetAdapter();
                // EnsureExists runs first so that the header/footer read on the next line exists
                // before its flag is written.
                adapter.EnsureExists(Section.GetNativeSection().Document);

                GetAdapter().GetHeaderFooter().IsLinkedToPrevious = value;
            }
        }

        internal bool IsEffective()
        {
            // Primary headers and footers always apply. Even ones apply only when the section uses
            // separate odd and even pages, and first-page ones only when the first page differs.
            if (HeaderFooterType == OfficeHeaderFooterType.HeaderPrimary
                || HeaderFooterType == OfficeHeaderFooterType.FooterPrimary
                || (HeaderFooterType == OfficeHeaderFooterType.HeaderEven && Section.PageSetup.OddAndEvenPagesHeaderFooter)
                || (HeaderFooterType == OfficeHeaderFooterType.FooterEven && Section.PageSetup.OddAndEvenPagesHeaderFooter)
                || (HeaderFooterType == OfficeHeaderFooterType.HeaderFirst && Section.PageSetup.DifferentFirstPageHeaderFooter)
                || (HeaderFooterType == OfficeHeaderFooterType.FooterFirst && Section.PageSetup.DifferentFirstPageHeaderFooter))
                return true;
            return false;
        }

        internal AddWatermarkResult AddWatermarkWithEffects(Watermark watermark, IWordProcessingWatermarkEffects effects, ProtectionSettings protection)
        {
            SettingsCollection settings = WatermarkBuilder.CreateOptions(watermark, protection, effects, null, GetContent());
            // An empty settings collection is passed as null, so the engine receives no settings
            // rather than an empty set. No visibility flags are passed on this path.
            if (settings.GetItems().Count == 0)
            {
                settings = null;
            }

            return GetSearchEngine().AddWatermark(this, watermark, settings);
        }
    }
}
