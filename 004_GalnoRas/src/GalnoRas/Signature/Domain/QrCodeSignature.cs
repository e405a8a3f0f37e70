namespace GalnoRas.Signature.Domain
{
    using System;
    using Extensions;
    using GalnoRas.Signature.Domain.Signatures.MetaInfo;
    using GalnoRas.Signature.Options;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents Signature for QR Code.
    /// </summary>
    [ComVisible(false)]
    public partial class QrCodeSignature : BaseSignature
    {
        /// <summary>
        /// Gets the Encode type.
        /// </summary>
        /// <value>
        /// The encode type.
        /// </value>
        public QrCodeType EncodeType { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        public FileType Format { get; private set; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public byte[] Content { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="QrCodeSignature" /> class.
        /// </summary>
        /// <param name="signatureId">The signature identifier.</param>
        public QrCodeSignature(string signatureId) : this()
        {
            SetSignatureId(signatureId);
        }

        /// <summary>
        /// Gets the data object of the signature.
        /// </summary>
        /// <typeparam name="T">The type of signature data.</typeparam>
        /// <returns>The data object.</returns>
        public T GetData<T>() where T : class { return base.GetData<T>(GetDataEncryption()); }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Base equality is checked first, and the QR fields are compared only when it holds.
            // The current and original text and type names must all match, so two signatures
            // showing the same text but holding different originals are unequal.
            bool result = base.Equals(obj);
            if (result)
            {
                QrCodeSignature other = obj as QrCodeSignature;
                result = other != null;
                result = result && EncodeType.TypeName == other.EncodeType.TypeName;
                result = result && Text == other.Text;
                result = result && GetOriginalEncodeType().TypeName == other.GetOriginalEncodeType().TypeName;
                result = result && GetOriginalText() == other.GetOriginalText();
            }

            return result;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Every pair that is equal here also passes base.Equals, so the base hash keeps equal
            // objects together.
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            return new QrCodeSignature(this);
        }

        private IDataEncryption dataEncryption;

        private string originalText;

        private QrCodeType originalEncodeType;

        internal IDataEncryption GetDataEncryption()
        {
            return dataEncryption;
        }

        internal void SetDataEncryption(IDataEncryption value)
        {
            dataEncryption = value;
        }

        internal string GetOriginalText()
        {
            return originalText;
        }

        internal void SetOriginalText(string value)
        {
            originalText = value;
        }

        internal QrCodeType GetOriginalEncodeType()
        {
            return originalEncodeType;
        }

        internal void SetOriginalEncodeType(QrCodeType value)
        {
            originalEncodeType = value;
        }

        /// <summary>
        /// The originals equal the current values, so HasChanges is false until Text or EncodeType
        /// is replaced.
        /// </summary>
        internal QrCodeSignature(QrCodeType qrCodeType, string text) : base(SignatureType.QrCode)
        {
            SetOriginalEncodeType(qrCodeType);
            EncodeType = qrCodeType;
            SetOriginalText(text);
            Text = text;
        }

        internal QrCodeSignature(SearchContext3 searchContext) : base(SignatureType.QrCode)
        {
            Text = BarcodeHelper.GetResultText(searchContext.Recognition());
            EncodeType = BarcodeVerifier2.GetQrCodeType(searchContext.Recognition());
            // The originals keep the text as read from the code. They are set before any decoding
            // below replaces Text.
            SetOriginalText(Text);
            SetOriginalEncodeType(EncodeType);
            // Options of another type give null here, which leaves Text undecoded and no data
            // encryption set.
            QrCodeSearchOptions searchOptions = searchContext.Options() as QrCodeSearchOptions;
            if (searchOptions != null)
            {
                if (searchOptions.DataEncryption != null)
                {
                    SetDataEncryption(searchOptions.DataEncryption);
                    Text = searchOptions.DataEncryption.Decode(Text);
                }
            }
            // This is called even with null options, and then it leaves Format and Content unset.
            ApplySearchOptions(searchContext, searchOptions);
        }

        internal QrCodeSignature(QrCodeSignature source) : base(SignatureType.QrCode, source)
        {
            // The copy takes the text, the type and their originals. Format, Content and the data
            // encryption declared in this class are not carried over.
            Text = source.Text;
            EncodeType = source.EncodeType;
            SetOriginalText(source.GetOriginalText());
            SetOriginalEncodeType(source.GetOriginalEncodeType());
        }

        internal void ApplySearchOptions(SearchContext3 searchContext, QrCodeSearchOptions searchOptions)
        {
            if (searchOptions != null)
            {
                SignatureImage signatureImage = new SignatureImage(searchContext.DocumentFileType(), searchOptions.ReturnContent, searchContext.SearchFilter().GetStream(), searchOptions.ReturnContentType, searchContext);
                Format = signatureImage.GetFileType();
                Content = signatureImage.GetImageBytes();
            }
        }

        internal void ApplySignOptions(SignOptions signOptions, Stream stream)
        {
            QrCodeSignOptions qrCodeSignOptions = signOptions as QrCodeSignOptions;
            // Sign options of any other type leave Format and Content unchanged.
            if (qrCodeSignOptions != null)
            {
                SignatureImage signatureImage = new SignatureImage(qrCodeSignOptions.ReturnContent, stream, qrCodeSignOptions.ReturnContentType);
                Format = signatureImage.GetFileType();
                Content = signatureImage.GetImageBytes();
            }
        }

        internal bool HasChanges()
        {
            // Text is compared first by ordinal string equality. The type is checked only when the
            // text is unchanged.
            bool result = Text != GetOriginalText();
            if (!result)
            {
                result = !EncodeType.Equals(GetOriginalEncodeType());
            }
            return result;
        }

        internal override bool HasChanged()
        {
            // A change found by the base check short-circuits the QR-specific check.
            var result = base.HasChanged();
            if (!result)
            {
                result = HasChanges();
            }
            return result;
        }

        internal override void InitializeSignatureFromMetaInfo(SignatureMetaInfo signatureMetaInfo)
        {
            base.InitializeSignatureFromMetaInfo(signatureMetaInfo);
            if (signatureMetaInfo is QRCodeSignatureMetaInfo qrcodeSignatureMetaInfo)
            {
                // The found type becomes both the original and the current type, so a signature
                // built from meta info starts unchanged.
                QrCodeType qrCodeType = QrCodeTypes.FindByTypeName(qrcodeSignatureMetaInfo.QRCodeType);
                SetOriginalEncodeType(qrCodeType);
                EncodeType = qrCodeType;
                SetOriginalText(qrcodeSignatureMetaInfo.Text);
                Text = qrcodeSignatureMetaInfo.Text;
            }
        }

        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // The new id is stored on this signature, so repeated calls reuse it.
            if (string.IsNullOrEmpty(SignatureId))
            {
                SetSignatureId(Guid.NewGuid().ToString());
            }
            // Sequence, priority and scale factor are written to the Row, Col and Rotation slots.
            // A null page number becomes 0, and the current text, not the original, is saved.
            return new QRCodeSignatureMetaInfo()
            {
                Number = 1,
                TypeName = "QRCodeSignatureMetaInfo",
                SignatureType = SignatureType,
                GUID = SignatureId,
                PageNumber = PageNumber ?? 0,
                Row = GetSequence(),
                Col = GetPriority(),
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                IsSignature = true,
                Rotation = GetScaleFactor(),
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn,
                Text = Text,
                QRCodeType = EncodeType.TypeName,
            };
        }
    }
}
