using System.Collections.Generic;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The common verify options for text kind of signatures, which could be created from document
    /// </summary>
    public abstract class VerifyTextOptions : VerifyOptions
    {
        private string _text;

        /// <summary>
        /// Flag showing if all pages of document are to be verified
        /// </summary>
        private bool _verifyAllPages;

        internal VerifyTextOptions(VerificationType verificationType)
            : base(verificationType)
        {
        }

        /// <summary>
        /// Text string to search for while verifying documents
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Flag showing if all pages of document are to be verified
        /// </summary>
        public bool VerifyAllPages
        {
            get { return _verifyAllPages; }
            set { _verifyAllPages = value; }
        }

        /// <summary>
        /// With no page selection (VerifyAllPages off, no pages setup, no DocumentPageNumber), this
        /// falls back to all pages; otherwise ResolvePages decides from these settings.
        /// </summary>
        internal override List<int> GetPageNumbers(int pageNumber)
        {
            bool verifyAllPages = VerifyAllPages;
            if (!verifyAllPages && !HasPageSelection())
            {
                if (!DocumentPageNumber.HasValue)
                    verifyAllPages = true;
            }

            return PageNumberResolver.ResolvePages(verifyAllPages, PagesSetup, DocumentPageNumber, pageNumber);
        }

        /// <summary>
        /// True when any page selector is set: VerifyAllPages, a pages setup or a
        /// DocumentPageNumber.
        /// </summary>
        internal bool HasPageSelection()
        {
            return VerifyAllPages || HasPagesSetup() || DocumentPageNumber.HasValue;
        }

        internal override void Validate()
        {
            base.Validate();
        }
    }
}
