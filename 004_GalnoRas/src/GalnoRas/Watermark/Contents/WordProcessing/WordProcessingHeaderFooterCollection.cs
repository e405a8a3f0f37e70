using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Represents a collection of Word Processing Headers and Footers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class WordProcessingHeaderFooterCollection : ReadOnlyListBase<WordProcessingHeaderFooter>
    {
        private ZenbeMex.HeaderFooterCollection headersFooters;

        /// <summary>
        /// There is one entry per type from HeaderPrimary to FooterFirst, inserted at the type's
        /// integer value. This requires those enum values to be contiguous and to start at zero,
        /// since each insert index must equal the current count.
        /// </summary>
        internal WordProcessingHeaderFooterCollection(WordProcessingSection section, IWatermarkApplier applier)
        {
            headersFooters = section.GetNativeSection().HeadersFooters;

            var start = OfficeHeaderFooterType.HeaderPrimary;
            var end = OfficeHeaderFooterType.FooterFirst;

            for (var type = start; type <= end; type++)
            {
                var prt = new HeaderFooterBinding(HeaderFooterTypeConverter.ToHeaderFooterType(type), headersFooters);
                var hf = new WordProcessingHeaderFooter(type, section, applier, prt);
                // The indexer relies on this position matching (int)type.
                GetItems().Insert((int)type, hf);
            }
        }

        /// <summary>
        /// Gets the Header/Footer <see cref="WordProcessingHeaderFooter"/> from the collection.
        /// </summary>
        /// <param name="headerFooterType">The <see cref="OfficeHeaderFooterType"/> type of Header/Footer.</param>
        /// <returns>The matching <see cref="WordProcessingHeaderFooter"/> header/footer in the collection.</returns>
        public WordProcessingHeaderFooter this[OfficeHeaderFooterType headerFooterType] => base[(int)headerFooterType];

        /// <summary>
        /// Sets whether the headers/footers are linked to the previous ones by providing a single method to update all headers/footers.
        /// </summary>
        /// <param name="isLinkToPrevious">The value indicating whether this Header/Footer is linked to the previous.</param>
        public void LinkToPrevious(bool isLinkToPrevious) => headersFooters.LinkToPrevious(isLinkToPrevious);

        /// <summary>
        /// The copy shares the native collection and the same entries rather than copies of them.
        /// It holds only the three header types, at indices 0 to 2.
        /// </summary>
        internal WordProcessingHeaderFooterCollection Clone()
        {
            var headerFooterCollection = new WordProcessingHeaderFooterCollection();
            var destCollection         = headerFooterCollection;
            destCollection.headersFooters = headersFooters;
            headerFooterCollection.GetItems().Insert(0, this[OfficeHeaderFooterType.HeaderPrimary]);
            headerFooterCollection.GetItems().Insert(1, this[OfficeHeaderFooterType.HeaderEven]);
            headerFooterCollection.GetItems().Insert(2, this[OfficeHeaderFooterType.HeaderFirst]);
            return headerFooterCollection;
        }
    }
}
