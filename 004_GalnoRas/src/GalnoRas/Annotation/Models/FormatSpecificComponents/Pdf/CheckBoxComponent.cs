using System;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.Interfaces;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf
{
    /// <summary>
    /// CheckBoxComponent class.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CheckBoxComponent : AnnotationBase, ICheckBoxComponent, IEquatable<CheckBoxComponent>
    {
        /// <summary>
        /// CheckBoxComponent class constructor.
        /// </summary>
        public CheckBoxComponent()
        {
            // Fixes the annotation kind when the object is built, so the default instance that
            // Clone may return still reports Checkbox.
            Type = AnnotationType.Checkbox;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check box is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if checked; otherwise, <c>false</c>.
        /// </value>
        public bool Checked { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Rectangle"/> for annotation visual representation.
        /// </summary>
        /// <value>
        /// The box.
        /// </value>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets the color of the pen.
        /// RGB color value in HEX or in Unsigned Integer format.
        /// </summary>
        /// <value>
        /// The color of the pen.
        /// </value>
        public int? PenColor { get; set; }

        #region IBoxStyle implementation

        /// <summary>
        /// Gets or sets style of the box (square or circle).
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public BoxStyle? Style { get; set; }

        #endregion

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true" /> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <see langword="false" />.
        /// </returns>
        public bool Equals(CheckBoxComponent other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // PenColor compares equal when both are null or both hold the same value.
            return base.Equals(other) 
                && Box.Equals(other.Box)
                   && PenColor == other.PenColor
                   && Style == other.Style
                   && Checked == other.Checked;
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
            // equals a plain CheckBoxComponent in either direction.
            if (obj.GetType() != GetType()) return false;
            return Equals((CheckBoxComponent)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Mixes in the same fields that Equals compares, keeping hash and equality in step.
            // unchecked lets the 397 multiplications wrap on overflow instead of throwing.
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ Box.GetHashCode();
                hashCode = (hashCode * 397) ^ Checked.GetHashCode();
                // An unset PenColor contributes 0, since Nullable GetHashCode returns 0 when there
                // is no value.
                hashCode = (hashCode * 397) ^ PenColor.GetHashCode();
                hashCode = (hashCode * 397) ^ Style.GetHashCode();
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
            // If the base copy is not a CheckBoxComponent, a new default instance is returned and
            // none of this object's values are carried over.
            var chkBoxCmpnt = base.Clone() as CheckBoxComponent;
            if (chkBoxCmpnt == null)
                return new CheckBoxComponent();
            chkBoxCmpnt.Box = Box;
            chkBoxCmpnt.Checked = Checked;
            chkBoxCmpnt.PenColor = PenColor;
            return chkBoxCmpnt;
        }
    }
}
