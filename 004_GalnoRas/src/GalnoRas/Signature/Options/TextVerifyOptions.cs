using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Options for search text in the document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TextVerifyOptions : VerifyOptions
    {
		/// <summary>
		/// Shared defaults for all text searches: exact matching, SignatureID 0 so every match is
		/// returned, and the Native implementation.
		/// </summary>
		internal TextVerifyOptions(SignatureType signatureType)
            : base(signatureType)
        {
            MatchType = TextMatchType.Exact;
            SignatureID = 0;
            SignatureImplementation = TextSignatureImplementation.Native;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextVerifyOptions"/> class.
        /// </summary>
        public TextVerifyOptions()
            : this(SignatureType.Text)
        {
            MatchType = TextMatchType.Exact;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextVerifyOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public TextVerifyOptions(string text)
            : this()
        {
            // Text is assigned after the chained constructors, so every other default stays in
            // place.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextVerifyOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="implementation">The current signature implementation.</param>
        public TextVerifyOptions(string text, TextSignatureImplementation implementation)
            : this()
        {
            Text = text;
            // Replaces the Native default that the chained constructor set.
            SignatureImplementation = implementation;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string signatureText;
        /// <summary>
        /// Gets or sets text of the signature.
        /// </summary>
        /// <value>
        /// Signature text.
        /// </value>
        public string Text
		{
            get
            {
                return signatureText;
            }
			set
			{
                signatureText = value;
			}
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TextMatchType matchType;
        /// <summary>
        /// Gets or sets text match type.
        /// </summary>
        /// <value>
        /// Equality given and found text.
        /// </value>
        public TextMatchType MatchType
		{
            get
            {
                return matchType;
            }
			set
			{
                matchType = value;
			}
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TextSignatureImplementation signatureImplementation;
        /// <summary>
        /// Gets or sets the signature implementation, how library has to search text signatures in the documents.<br />
        /// Native impelementation searches text signature by using format specific features<br />
        /// Text implementation for search signatures as ordinary text in the document.
        /// </summary>
        /// <value>
        /// Signature implementation.
        /// </value>
        public TextSignatureImplementation SignatureImplementation
		{
            get
            {
                return signatureImplementation;
            }
			set
			{
                signatureImplementation = value;
			}
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string formTextFieldTitle;
        /// <summary>
        /// Gets or sets title of the Form text field.
        /// </summary>
        /// <value>
        /// Form field title.
        /// </value>
        public string FormTextFieldTitle
		{
            get
            {
                return formTextFieldTitle;
            }
			set
			{
                formTextFieldTitle = value;
			}
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private FormTextFieldType? formTextFieldType;
        /// <summary>
        /// Gets or sets type of the Form text field.
        /// </summary>
        /// <value>
        /// Form field type.
        /// </value>
        public FormTextFieldType? FormTextFieldType
		{
            get
            {
                return formTextFieldType;
            }
			set
			{
                formTextFieldType = value;
			}
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int signatureId;
        /// <summary>
        /// Gets or sets identifier to search text signature.<br />
        /// If is 0 then library will return all matched signature otherwise only signature within given identifier.<br />
        /// </summary>
        /// <value>
        /// Signature identifier.
        /// </value>
        public int SignatureID
		{
            get
            {
                return signatureId;
            }
			set
			{
                signatureId = value;
			}
		}

        internal override List<int> GetPageIndexes(int pages)
        {
            // Search all pages when AllPages is set, or when neither a usable PagesSetup nor a
            // PageNumber is given. For example, AllPages false, an empty PagesSetup and a null
            // PageNumber still search every page, not none.
            bool selectAllPages = AllPages || (!HasValidPagesSetup() && !PageNumber.HasValue);

            return PageSelectionHelper.SelectPages(selectAllPages, PagesSetup, PageNumber, pages);
        }

        /// <summary>
        /// The base Reset does nothing, so the collected signatures list is left as it is.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Creates the signature.
        /// </summary>
        /// <param name="parser">The parser.</param>
        internal override void ImportSignature(SignatureSettings2 parser)
        {
            // A null parser, or one that is not visible, adds nothing.
            if ((parser != null && parser.Visible()))
            {
                // The signature's page, text, implementation and bounds all come from the parser.
                TextSignature signature = new TextSignature();
                signature.SetPageNumber(parser.Rotation());
                signature.SetTextAndImplementation(parser.Text(), parser.Implementation());
                parser.CopyBoundsTo(signature);
                // Appends to the list owned by the base class, so results build up across calls.
                GetSignatures().Add(signature);
            }
        }
    }
}
