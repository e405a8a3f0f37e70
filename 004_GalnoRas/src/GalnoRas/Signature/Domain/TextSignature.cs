using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Describes text signature.
    /// </summary>
    [ComVisible(false)]
    public class TextSignature : BaseSignature
    {
        /// <summary>
        /// Initializes a new instance of the TextSignature class.
        /// </summary>
        /// <param name="signatureId">Signature Id</param>
        public TextSignature(string signatureId) : this()
        {
            // The chained constructor sets Native implementation and empty Text before the id is
            // assigned.
            this.SetSignatureId(signatureId);
        }

        /// <summary>
        /// Initializes a new instance of the TextSignature class.
        /// </summary>
        internal TextSignature() : base(SignatureType.Text)
        {
            this.SetSignatureImpl(TextSignatureImplementation.Native);
            this.Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the TextSignature class from specified TextSignature.
        /// </summary>
        /// <param name="signature">Source signature.</param>
        internal TextSignature(TextSignature signature) : base(SignatureType.Text, signature)
        {
            // The stored previous text and implementation are carried over, so a copy reports the
            // same HasTextChanged result as its source.
            Text = signature.Text;
            Native = signature.Native;
            SetSignatureImpl(signature.SignatureImplementation);
            SetPrevText(signature.GetFontName());
            SetPrevSignatureImpl(signature.GetFontImplementation());
        }

        /// <summary>
        /// Gets or sets text string.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets signature implementation method.
        /// </summary>
        public TextSignatureImplementation SignatureImplementation { get; private set; }
        private void SetSignatureImpl(TextSignatureImplementation value) => SignatureImplementation = value;

        /// <summary>
        /// Get or set the value that indicates Native.
        /// In native mode the signature is stored as a standalone entity in the source document.
        /// In non Native mode the signature is injected to the content of the source document.
        /// </summary>
        public bool Native { get; set; }
        #region Equality members

        /// <summary>
        /// Determines whether the specified System.TextSignature is equal to the current System.Object.
        /// </summary>
        /// <returns>
        /// True if the specified System.TextSignature is equal to the current System.Object; otherwise, false.
        /// </returns>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        public override bool Equals(object obj)
        {
            // Equality also covers the stored previous text and implementation. Two signatures
            // with the same Text but different stored state are not equal.
            bool result = base.Equals(obj);
            if (result)
            {
                TextSignature signature = obj as TextSignature;
                result = signature != null && Text == signature.Text;
                result = result && SignatureImplementation == signature.SignatureImplementation;
                result = result && GetFontName() == signature.GetFontName();
                result = result && GetFontImplementation() == signature.GetFontImplementation();
            }
            return result;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current System.Object.
        /// </returns>
        public override int GetHashCode()
        {
            // Only base state feeds the hash, which stays consistent with Equals because Equals
            // demands base equality.
            return base.GetHashCode();
        }

        #endregion

        #region ICloneable members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            TextSignature result = new TextSignature(this);
            return result;
        }
        #endregion

        /// <summary>
        /// Despite the name, this returns the stored previous text, not a font.
        /// </summary>
        internal string GetFontName() => prevText;
        private void SetPrevText(string value) => prevText = value;
        private string prevText;

        internal TextSignatureImplementation GetFontImplementation() => prevSignatureImpl;
        private void SetPrevSignatureImpl(TextSignatureImplementation value) => prevSignatureImpl = value;

        private TextSignatureImplementation prevSignatureImpl;

        /// <summary>
        /// Current and previous values are set together, so HasTextChanged returns false right
        /// after this call.
        /// </summary>
        internal void SetTextAndImplementation(string text, TextSignatureImplementation signatureImplementation)
        {
            Text = text;
            this.SetPrevText(text);
            this.SetSignatureImpl(signatureImplementation);
            this.SetPrevSignatureImpl(signatureImplementation);
        }

        internal bool HasTextChanged()
        {
            // This is an ordinal string comparison. For example, if the stored text is "A" and
            // Text becomes "B", the result is true. Null and empty are treated as different.
            return (Text != this.GetFontName());
        }

        internal override bool HasChanged()
        {
            // Text is compared only when the base reports no change.
            bool result = base.HasChanged();
            if (!result)
            {
                result = this.HasTextChanged();
            }
            return result;
        }

        internal void CopyToMetaInfo(TextSignatureMetaInfo metaInfo)
        {
            metaInfo.Text = Text;
        }

        internal override void UpdateMetadata(SignatureMetaInfo metaInfo)
        {
            var textSignatureMetaInfo = metaInfo as TextSignatureMetaInfo;
            // The base is updated first. When metaInfo is not TextSignatureMetaInfo, only base
            // state changes.
            base.UpdateMetadata(metaInfo);
            if (textSignatureMetaInfo != null)
            {
                // Only the stored previous text is refreshed, not Text, so later edits to Text
                // show up in HasTextChanged.
                SetPrevText(textSignatureMetaInfo.Text);
                SetPrevSignatureImpl(textSignatureMetaInfo.SignatureImplementation);
                SetSignatureImpl(textSignatureMetaInfo.SignatureImplementation);
            }
        }

        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // Assigning a GUID here changes SignatureId. Later calls reuse it instead of creating
            // a new one.
            if (string.IsNullOrEmpty(this.SignatureId))
            {
                var guid = Guid.NewGuid().ToString();
                this.SetSignatureId(guid);
            }

            // Number is always 1, and a null PageNumber is written as 0.
            return new TextSignatureMetaInfo()
            {
                Number = 1,
                TypeName = typeof(TextSignatureMetaInfo).Name,
                SignatureImplementation = SignatureImplementation,
                SignatureType = SignatureType,
                GUID = this.SignatureId,
                PageNumber = PageNumber ?? 0,
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                IsSignature = true,
                Row = GetSequence(),
                Col = GetPriority(),
                Rotation = GetScaleFactor(),
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn,
                Text = Text,
                Native = Native,
            };
        }
    }
}
