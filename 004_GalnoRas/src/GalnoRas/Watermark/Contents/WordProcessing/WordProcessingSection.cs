/*
 * Wraps one native ZenbeMex section as a watermarkable content part. The constructor wires up the
 * native section, the owning content, the header/footer collection and the page setup, and makes a
 * clone of the headers/footers the part's children. Shapes are collected lazily from the native
 * section on first access. AddWatermark builds settings with the section's always-visible flags
 * and hands the section to the search engine to place the watermark.
 */
using ZenbeMex;
using GalnoRas.Watermark.Watermarks.Results;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    public class WordProcessingSection : ContentPart
    {
        /// <summary>
        /// Created once as visible and passed to every watermark this section adds.
        /// </summary>
        private readonly VisibilityFlags visibilityFlags;
        
        private WordProcessingShapeCollection shapes;
        private WordProcessingPageSetup pageSetup;
        private WordProcessingHeaderFooterCollection headersFooters;
        private Section section;
        private WordProcessingContent content;

        internal WordProcessingSection(WordProcessingContent content, IWatermarkApplier applier, Section section)
            : base(content, applier)
        {
            var flags = new VisibilityFlags();
            flags.IsVisible(true);
            this.visibilityFlags = flags;
            // The native section must be stored before the header/footer collection and page setup
            // are built, since both reach it through this object.
            this.Section_(section);
            this.Content_(content);
            this.HeadersFooters_(new WordProcessingHeaderFooterCollection(this, applier));
            // Reads HeadersFooters, so it must run after the collection is assigned on the
            // previous line.
            this.SetChildren((IReadableList<ContentPart>)this.HeadersFooters.Clone());
            this.PageSetup_(new WordProcessingPageSetup(this.GetNativeSection().PageSetup));
        }

        public WordProcessingPageSetup PageSetup
        {
            get { return this.pageSetup; }
        }

        private void PageSetup_(WordProcessingPageSetup value)
        {
            this.pageSetup = value;
        }

        public WordProcessingHeaderFooterCollection HeadersFooters
        {
            get { return this.headersFooters; }
        }

        private void HeadersFooters_(WordProcessingHeaderFooterCollection value)
        {
            this.headersFooters = value;
        }

        public WordProcessingShapeCollection Shapes
        {
            get
            {
                // Built only on the first read and cached, so shapes added to the native section
                // afterwards do not appear unless this collection is reloaded.
                if (this.shapes == null)
                {
                    var shapesNodes = this.GetNativeSection().GetChildNodes(NodeType.Shape, true);
                    this.shapes = new WordProcessingShapeCollection(shapesNodes, this);
                }

                return this.shapes;
            }
        }

        internal ZenbeMex.Section GetNativeSection()
        {
            return this.section;
        }

        private void Section_(ZenbeMex.Section value)
        {
            this.section = value;
        }

        internal override bool IsWatermarkable()
        {
            // Returns false, so the section itself is not treated as a watermark target.
            return false;
        }

        internal WordProcessingContent GetContent6()
        {
            return this.content;
        }

        private void Content_(WordProcessingContent value)
        {
            this.content = value;
        }

        internal AddWatermarkResult AddWatermark(Watermark watermark, ProtectionSettings protectionSettings, GalnoRas.Watermark.Options.WordProcessing.IWordProcessingWatermarkEffects effects)
        {
            SettingsCollection settings = WatermarkBuilder.CreateSettings(watermark, protectionSettings, effects, this.visibilityFlags, this.GetContent6());
            return this.GetSearchEngine().AddWatermark(this, watermark, settings);
        }

        internal int GetSectionIndex()
        {
            // Position of this section among all direct child nodes of its document.
            return this.GetNativeSection().Document.GetChildNodes(NodeType.Any, false).IndexOf(this.GetNativeSection());
        }
    }
}
