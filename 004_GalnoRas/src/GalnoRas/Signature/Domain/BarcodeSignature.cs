using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Barcode image
    /// </summary>
    [ComVisible(false)]
    public partial class BarcodeSignature : BaseSignature
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BarcodeType encodeType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileType format;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] content;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string currentText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]       
        private BarcodeType currentType;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeSignature" /> class.
        /// </summary>
        /// <param name="signatureId">The signature identifier.</param>
        public BarcodeSignature(string signatureId)
            : this()
        {
            SetSignatureId(signatureId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeSignature" /> class.
        /// </summary>
        /// <param name="encodeType">type of the barcode to encode with.</param>
        /// <param name="text">Text.</param>
        internal BarcodeSignature(BarcodeType encodeType, string text)
            : base(SignatureType.Barcode)
        {
            // The recognized type and encoded value are the baseline that HasEncodingChanged
            // compares against. Setting them equal to EncodeType and Text means a new signature
            // starts unchanged.
            SetRecognizedType(encodeType);
            EncodeType = encodeType;
            SetEncodedValue(text);
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeSignature"/> class.
        /// </summary>
        /// <param name="context">The search context.</param>
        internal BarcodeSignature(SearchContext3 context)
            : base(SignatureType.Barcode)
        {
            // Text and type come from the recognition result, and the baseline is set from them,
            // so a barcode that was just found reports no encoding change.
            Text = BarcodeHelper.GetResultText(context.Recognition());
            EncodeType = BarcodeVerifier2.GetBarcodeType(context.Recognition());
            SetEncodedValue(Text);
            SetRecognizedType(EncodeType);
            // Format and Content are filled only when the context options are
            // BarcodeSearchOptions. Otherwise they keep their defaults.
            ApplySearchOptions(context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeSignature"/> class.
        /// </summary>
        /// <param name="signature">The signature.</param>
        internal BarcodeSignature(BarcodeSignature signature)
            : base(SignatureType.Barcode, signature)
        {
            // The baseline is copied from the source rather than reset, so a clone of an edited
            // signature still reports itself as changed.
            Text = signature.Text;
            EncodeType = signature.EncodeType;
            SetEncodedValue(signature.GetEncodedValue());
            SetRecognizedType(signature.GetRecognizedType());
            Format = signature.Format;
            Content = (byte[])signature.Content?.Clone();
        }

        /// <summary>
        /// Encode type of the barcode image.
        /// </summary>
        public BarcodeType EncodeType
        {
            get => this.encodeType;

            private set => this.encodeType = value;
        }

        /// <summary>
        /// Text, which will be encoded
        /// </summary>
        public string Text
        {
            get => this.text;

            private set => this.text = value;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        public FileType Format
        {
            get => this.format;

            private set => this.format = value;
        }

        /// <summary>
        /// Image as byte array
        /// </summary>
        public byte[] Content
        {
            get => this.content;

            private set => this.content = value;
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance. 
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified  is equal to this instance; otherwise, <c>false</c>. 
        ///   </returns>
        public override bool Equals(object obj)
        {
            var isEqual = base.Equals(obj);
            if (isEqual)
            {
                var bcSignature = obj as BarcodeSignature;
                // Types are matched by TypeName only, while BarcodeType.Equals also checks
                // TypeIndex. The baselines are compared too, so two signatures with the same
                // current text but different recognized values are not equal.
                isEqual = bcSignature != null && EncodeType.TypeName == bcSignature.EncodeType.TypeName;
                isEqual = isEqual && this.Text == bcSignature.Text;
                isEqual = isEqual && this.GetRecognizedType().TypeName == bcSignature.GetRecognizedType().TypeName;
                isEqual = isEqual && this.GetEncodedValue() == bcSignature.GetEncodedValue();
            }

            return isEqual;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode()
        {
            // Equals returns true only when base.Equals does, so the base hash stays consistent
            // with it.
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public override object Clone()
        {
            return new BarcodeSignature(this);
        }

        internal string GetEncodedValue()
        {
            return this.currentText;
        }

        internal void SetEncodedValue(string currentText)
        {
            this.currentText = currentText;
        }

        internal BarcodeType GetRecognizedType()
        {
            return this.currentType;
        }

        internal void SetRecognizedType(BarcodeType barcodeType)
        {
            this.currentType = barcodeType;
        }

        /// <summary>
        /// Determines whether the encoded text or type has changed.
        /// </summary>
        /// <returns>True if the encoded data has changed</returns>
        internal bool HasEncodingChanged()
        {
            // Text is compared by string value, and null on both sides counts as unchanged. The
            // type check uses BarcodeType.Equals, which needs both index and name to match.
            var isChanged = Text != GetEncodedValue();
            if (!isChanged)
            {
                isChanged = !EncodeType.Equals(GetRecognizedType());
            }

            return isChanged;
        }

        internal override bool HasChanged()
        {
            // Encoding is checked only when the base properties report no change.
            var isChange = base.HasChanged();
            if (!isChange)
            {
                isChange = HasEncodingChanged();
            }

            return isChange;
        }

        internal override void FromMetaInfo(SignatureMetaInfo smi)
        {
            base.FromMetaInfo(smi);
            // Other kinds of meta info apply only the base fields.
            var metaInfo = smi as BarcodeSignatureMetaInfo;
            if (metaInfo != null)
            {
                // The stored TypeName is the key used to resolve the type again, so a type's name
                // must stay stable for saved signatures to load. Type and text also become the
                // baseline, so a loaded signature starts unchanged.
                var encodeTypeType = BarcodeTypes.FindType(metaInfo.BarcodeType);
                this.SetRecognizedType(encodeTypeType);
                this.EncodeType = encodeTypeType;
                SetEncodedValue(metaInfo.Text);
                Text = metaInfo.Text;
            }
        }

        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // This assigns a new id to the signature itself, not only to the meta info, so calling
            // it can change SignatureId.
            if (string.IsNullOrEmpty(SignatureId))
            {
                SetSignatureId(Guid.NewGuid().ToString());
            }

            // Row, Col and Rotation carry the sequence, priority and scale factor. A missing page
            // number is written as 0, and Number is always 1.
            var metaInfo = new BarcodeSignatureMetaInfo
            {
                Number = 1,
                TypeName = nameof(BarcodeSignatureMetaInfo),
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
                BarcodeType = this.EncodeType.TypeName
            };

            return metaInfo;
        }

        internal void ApplySearchOptions(SearchContext3 context)
        {
            var searchOptions = context.Options() as BarcodeSearchOptions;
            if (searchOptions != null)
            {
                var info = new SignatureImage(context.DocumentFileType(), searchOptions.ReturnContent,
                    context.SearchFilter().GetContent(), searchOptions.ReturnContentType, context);

                Format = info.GetFileType();
                Content = info.GetImageBytes();
            }
        }

        internal void ApplySignOptions(SignOptions localPageSignature, Stream content)
        {
            // Options that are not BarcodeSignOptions leave Format and Content unchanged.
            var options = localPageSignature as BarcodeSignOptions;
            if (options != null)
            {
                var localInfo = new SignatureImage(options.ReturnContent, content, options.ReturnContentType);
                Format = localInfo.GetFileType();
                Content = localInfo.GetImageBytes();
            }
        }
    }
}
