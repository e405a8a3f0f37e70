using System;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.Interfaces;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf
{
    /// <summary>
    /// ButtonComponent class.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ButtonComponent : AnnotationBase, IButtonComponent, IEquatable<ButtonComponent>
    {
        /// <summary>
        /// ButtonComponent class constructor.
        /// </summary>
        public ButtonComponent()
        {
            // Fixes the annotation kind when the object is built, so the default instance that
            // Clone may return still reports Button.
            Type = AnnotationType.Button;
        }

        /// <summary>
        /// Gets or sets <see cref="Rectangle"/> for annotation visual representation.
        /// </summary>
        /// <value>
        /// The box.
        /// </value>
        public Rectangle Box { get; set; }

        #region IBorderStyle implementation

        /// <summary>
        /// Gets or sets border style.
        /// </summary>
        /// <value>The style.</value>
        public BorderStyle? Style { get; set; }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>
        /// The width of the border.
        /// </value>
        public int? BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the color of the border.
        /// RGB color value in HEX or in Unsigned Integer format.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public int? BorderColor { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the alternate name(tooltip) for the button.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string AlternateName { get; set; }

        /// <summary>
        /// Gets or sets the name of the partial.
        /// </summary>
        /// <value>
        /// The name of the partial.
        /// </value>
        public string PartialName { get; set; }

        /// <summary>
        /// Gets or sets the normal caption.
        /// </summary>
        /// <value>
        /// The normal caption.
        /// </value>
        public string NormalCaption { get; set; }

        /// <summary>
        /// Gets or sets the rollover caption.
        /// </summary>
        /// <value>
        /// The rollover caption.
        /// </value>
        public string RolloverCaption { get; set; }

        /// <summary>
        /// Gets or sets the color of the pen.
        /// RGB color value in HEX or in Unsigned Integer format.
        /// </summary>
        /// <value>
        /// The color of the pen.
        /// </value>
        public int? PenColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the button. Can be Hex in format #FE43B2 or in Long Integer format
        /// </summary>
        /// <value>
        /// The color of the button.
        /// </value>
        public int? ButtonColor { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true" /> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <see langword="false" />.
        /// </returns>
        public bool Equals(ButtonComponent other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Nullable fields compared with == are equal when both are null or both hold the same
            // value. String fields use ordinal comparison, so captions that differ only in case
            // are not equal.
            return base.Equals(other) 
                && Box.Equals(other.Box)
                   && Style == other.Style
                   && BorderWidth == other.BorderWidth
                   && BorderColor == other.BorderColor
                   && AlternateName == other.AlternateName
                   && PartialName == other.PartialName
                   && NormalCaption == other.NormalCaption
                   && RolloverCaption == other.RolloverCaption
                   && PenColor == other.PenColor
                   && ButtonColor == other.ButtonColor;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring an exact type match keeps equality symmetric, so a derived component never
            // equals a plain ButtonComponent in either direction.
            if (obj.GetType() != GetType()) return false;
            return Equals((ButtonComponent)obj);
        }
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the 397 multiplications wrap on overflow instead of throwing. Each
            // step depends on the running value, so reordering the lines changes every hash.
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ Box.GetHashCode();
                // Nullable GetHashCode returns 0 when no value is set, so an unset style, width or
                // colour still takes part in the mix.
                hashCode = (hashCode * 397) ^ Style.GetHashCode();
                hashCode = (hashCode * 397) ^ BorderWidth.GetHashCode();
                hashCode = (hashCode * 397) ^ BorderColor.GetHashCode();
                // A null string skips its step entirely instead of mixing in 0. Equal buttons have
                // nulls in the same places, so they still produce equal hashes.
                if (AlternateName != null)
                    hashCode = (hashCode * 397) ^ AlternateName.GetHashCode();
                if (PartialName != null)
                    hashCode = (hashCode * 397) ^ PartialName.GetHashCode();
                if (NormalCaption != null)
                    hashCode = (hashCode * 397) ^ NormalCaption.GetHashCode();
                if (RolloverCaption != null)
                    hashCode = (hashCode * 397) ^ RolloverCaption.GetHashCode();
                hashCode = (hashCode * 397) ^ PenColor.GetHashCode();
                hashCode = (hashCode * 397) ^ ButtonColor.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // If the base copy is not a ButtonComponent, a new default instance is returned and
            // none of this object's values are carried over.
            var btnCmpnt = base.Clone() as ButtonComponent;
            if (btnCmpnt == null)
                return new ButtonComponent();
            btnCmpnt.Box = Box;
            btnCmpnt.Style = Style;
            btnCmpnt.BorderWidth = BorderWidth;
            btnCmpnt.BorderColor = BorderColor;
            // Strings are immutable, so the copy can share these references with the original.
            btnCmpnt.AlternateName = AlternateName;
            btnCmpnt.PartialName = PartialName;
            btnCmpnt.NormalCaption = NormalCaption;
            btnCmpnt.RolloverCaption = RolloverCaption;
            btnCmpnt.PenColor = PenColor;
            btnCmpnt.ButtonColor = ButtonColor;
            return btnCmpnt;
        }
    }
}
