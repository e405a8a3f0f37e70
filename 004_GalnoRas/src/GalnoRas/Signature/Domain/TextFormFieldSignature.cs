using GalnoRas.Signature.Options;
using System;
using System.Runtime.InteropServices;

using AsposeRectangle = DraneZo.Rectangle;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents text signature of simple form field type.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class TextFormFieldSignature : FormFieldSignature
    {
        /// <summary>
        /// Initializes a new instance of the TextFormFieldSignature class.
        /// </summary>
        /// <param name="name">Signature name.</param>
        /// <param name="text">New field value.</param>
        public TextFormFieldSignature(string name, string text) :
            base(name, FormFieldType.Text)
        {
            // Text may be null here; only SetValue turns null into an empty string.
            this.Text = text;
        }
        /// <summary>
        /// Gets new field value.
        /// </summary>
        public string Text { get; set; }
    #region Equality members

        /// <summary>
        /// Determines whether the specified System.TextFormFieldSignature is equal to the current System.Object.
        /// </summary>
        /// <returns>
        /// True if the specified System.TextFormFieldSignature is equal to the current System.Object; otherwise, false.
        /// </returns>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        public override bool Equals(object obj)
        {
            // The base comparison runs first. Text is compared only for objects the base already
            // considers equal.
            bool result = base.Equals(obj);
            if (result)
            {
                TextFormFieldSignature signature = obj as TextFormFieldSignature;
                result = signature != null && Text == signature.Text;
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
            // Text is left out of the hash. Objects that are equal still share a hash, because
            // Equals requires base equality first.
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
            // perform base object(FormFieldSignature) surface copy.
            TextFormFieldSignature clone = new TextFormFieldSignature(Name);
            // Base properties are copied first and Text is set after them, so the clone ends up
            // with this instance's Text.
            CopyProperties(this, clone);
            
            // perform text field copy
            clone.Text = Text;
            return clone;
        }

    #endregion

        protected override object GetValue()
        {
            return this.Text;
        }

        protected override void SetValue(object value)
        {
            // A null value becomes an empty string rather than null. Any other value is stored
            // through ToString, so a number 5 becomes "5".
            this.Text = string.Empty;
            if (value != null)
            {
                this.Text = value.ToString();
            }
        }


        internal override DraneZo.Forms.Field CreateField(SignOptions options, DraneZo.Page page, AsposeRectangle box, int index)
        {
            // The field name and PartialName are both built from the signature name, the page
            // number and the index. Value takes the current Text.
            string fieldName = this.GetNumberedName(page.Number, index);
            DraneZo.Forms.TextBoxField textField = new DraneZo.Forms.TextBoxField(page, box)
            {
                Name = fieldName,
                PartialName = fieldName,
                Value = this.Text
            };
            return textField;
        }

        /// <summary>
        /// Returns null when the field is not a text box or any filter rejects it, so callers must
        /// check for null.
        /// </summary>
        internal static FormFieldSignature CreateFromField(FormFieldSearchOptions options, DraneZo.Forms.Field field)
        {
            DraneZo.Forms.TextBoxField textField = field as DraneZo.Forms.TextBoxField;
            FormFieldSignature fieldSignature = null;
            // All three filters must pass. For fields that are not text boxes, the filters are
            // never evaluated.
            if (textField != null && options.ContainsFilter(FormFieldType.Text) &&
                options.ContainsFilter(field.Name) &&
                options.ContainsValueFilter(field.Value))
            {
                fieldSignature = new TextFormFieldSignature(textField.Name, textField.Value);
                fieldSignature.SetSearchOptions(options);
            }
            return fieldSignature;
        }
    }
}
