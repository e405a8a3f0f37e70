using System;

using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Form Field Signature.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class FormFieldSignature : BaseSignature
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldSignature"/> class. 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        protected FormFieldSignature(string name, FormFieldType type)
            : base(SignatureType.FormField)
        {
            // Name stays publicly settable after construction, but Type can be set only through
            // SetType.
            this.Name = name;
            // The Type setter is private, so it is assigned through SetType. CopyProperties uses
            // the same route.
            this.SetType(type);
        }
        /// <summary>
        /// Gets FormField name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets the type
        /// </summary>
        public FormFieldType Type { get; private set; }

        private void SetType(FormFieldType type)
        {
            this.Type = type;
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value
        {
            get
            {
                // The getter goes to the virtual GetValue, so each subclass decides how its value
                // is stored. The base returns null.
                return GetValue();
            }
            set
            {
                // The setter goes to the virtual SetValue. In the base class an assigned value is
                // discarded.
                SetValue(value);
            }
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns>true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Base equality must hold first. Name is then compared ordinally, and Type must also
            // match.
            bool res = base.Equals(obj);
            if (res)
            {
                FormFieldSignature other = obj as FormFieldSignature;
                res = other != null && Name == other.Name;
                res = res && this.Type == other.Type;
            }
            return res;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base only, which stays consistent because Equals here
            // requires base equality first.
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return null;
        }

        /// <summary>
        /// Gets the value of signature.
        /// </summary>
        /// <returns>Value.</returns>
        protected virtual object GetValue()
        {
            return null;
        }

        /// <summary>
        /// Sets the value of signature.
        /// </summary>
        /// <param name="value"></param>
        protected virtual void SetValue(object value)
        {
        }

        internal virtual string GetNumberedName(int pdfPage, int pageCount)
        {
            // For a single-page document the name is used unchanged.
            var signName = this.Name;
            if (pageCount > 1)
            {
                // The page number is padded to at least two digits. For example, Name "sign", page
                // 3 of 5 gives "sign03", and page 123 gives "sign123".
                signName = string.Format("{0}{1:00}", signName, pdfPage);
            }
            return signName;
        }

        internal virtual DraneZo.Forms.Field CreateField(SignOptions options, DraneZo.Page page, DraneZo.Rectangle rect, int currentPage)
        {
            return null;
        }

        internal virtual void BindField(SignOptions options, DraneZo.Forms.Form pdfFrom, DraneZo.Forms.Field field)
        {
        }

        internal virtual void Refresh()
        {
        }

        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // An ID is assigned on first use and kept. Later calls reuse the same GUID, so
            // repeated metadata refers to the same signature.
            if (string.IsNullOrEmpty(this.SignatureId))
            {
                var gid = Guid.NewGuid().ToString();
                this.SetSignatureId(gid);
            }
            // Number, Row, Col and Rotation are fixed values. A missing PageNumber becomes 0, and
            // Text is null when Value is null.
            return new FormFieldSignatureMetaInfo
            {
                Number = 1,
                TypeName = "FormFieldSignatureMetaInfo",
                SignatureType = this.SignatureType,
                GUID = this.SignatureId,
                PageNumber = PageNumber.GetValueOrDefault(),
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                IsSignature = true,
                Row = 0,
                Col = 0,
                Rotation = 0,
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn,
                Name = Name,
                Text = Value != null ? Value.ToString() : null,
                Type = Type,
            };
        }
        internal override void CopyProperties(BaseSignature source, BaseSignature target)
        {
            // Base properties are copied first. Form-field members are copied only when both
            // source and target are form-field signatures.
            base.CopyProperties(source, target);
            FormFieldSignature formFieldSignature = source as FormFieldSignature;
            FormFieldSignature formFieldCopyTo = target as FormFieldSignature;
            if (formFieldSignature != null && formFieldCopyTo != null)
            {
                formFieldCopyTo.Name = formFieldSignature.Name;
                // The Type setter is private, so the type is copied through SetType.
                formFieldCopyTo.SetType(formFieldSignature.Type);
                // The value passes through the source's GetValue and the target's SetValue, so the
                // target subclass decides what it keeps.
                formFieldCopyTo.Value = formFieldSignature.Value;
            }
        }
    }
}
