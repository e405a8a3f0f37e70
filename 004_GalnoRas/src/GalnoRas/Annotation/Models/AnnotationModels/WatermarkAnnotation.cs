using System;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;

namespace GalnoRas.Annotation.Models.AnnotationModels
{
    /// <summary>
    /// WatermarkAnnotation class.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class WatermarkAnnotation : AnnotationBase, IWatermarkAnnotation, IEquatable<WatermarkAnnotation>
    {
        /// <summary>
        /// WatermarkAnnotation class constructor.
        /// </summary>
        public WatermarkAnnotation()
        {
            // Fixes the annotation kind when the object is built, so even the default instance
            // that Clone may fall back to reports Watermark.
            Type = AnnotationType.Watermark;
        }

        /// <summary>
        /// Gets or sets <see cref="Rectangle"/> for annotation visual representation.
        /// </summary>
        /// <value>
        /// The box.
        /// </value>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets Watermark Text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets if watermark is being scaled automatically.
        /// </summary>
        /// <value>
        /// The auto scale.
        /// </value>
        public bool AutoScale { get; set; }

        /// <summary>
        /// Gets or sets the color of font.
        /// RGB color value in HEX or in Unsigned Integer format.
        /// </summary>
        /// <value>
        /// The color of the font.
        /// </value>
        public int? FontColor { get; set; }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        /// <value>
        /// The font family.
        /// </value>
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>
        /// The size of the font.
        /// </value>
        public double? FontSize { get; set; }

        /// <summary>
        /// Gets or sets the opacity.
        /// In 0.0 - 1.0 range.
        /// </summary>
        /// <value>
        /// The opacity.
        /// </value>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public double? Angle { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>
        /// The vertical alignment.
        /// </value>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true" /> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <see langword="false" />.
        /// </returns>
        public bool Equals(WatermarkAnnotation other)
        {
            // A null argument is never equal. Checking identity next skips the field-by-field
            // comparison when both references are the same object.
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Nullable.Equals treats two nulls as equal and a null against a value as unequal. For
            // doubles it also treats NaN as equal to NaN, which == would not, so a NaN size,
            // opacity or angle still equals itself.
            return base.Equals(other)
                   && Box.Equals(other.Box)
                   && Text == other.Text
                   && FontColor == other.FontColor
                   && FontFamily == other.FontFamily
                   && Nullable.Equals(FontSize, other.FontSize)
                   && Nullable.Equals(Opacity, other.Opacity)
                   && Nullable.Equals(Angle, other.Angle)
                   && HorizontalAlignment == other.HorizontalAlignment
                   && VerticalAlignment == other.VerticalAlignment
                   && AutoScale.Equals(other.AutoScale);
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
            // Requiring an exact type match keeps equality symmetric. An instance of a derived
            // type never equals a plain WatermarkAnnotation, whichever side the call is made on.
            if (obj.GetType() != GetType()) return false;
            return Equals((WatermarkAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap around on overflow instead of throwing,
            // which is expected when many fields are folded into one int.
            unchecked
            {
                var hashCode = base.GetHashCode();
                // Each step multiplies by 397 and XORs in the next field, so field order affects
                // the result. For example, with a base hash of 2 and a Box hash of 5: 2 * 397 =
                // 794, and 794 ^ 5 = 799.
                hashCode = (hashCode * 397) ^ Box.GetHashCode();
                // A null Text contributes 0. The nullable properties below do the same through
                // Nullable GetHashCode, which returns 0 when there is no value.
                hashCode = (hashCode * 397) ^ (Text != null ? Text.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ (FontFamily != null ? FontFamily.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ FontSize.GetHashCode();
                hashCode = (hashCode * 397) ^ Opacity.GetHashCode();
                hashCode = (hashCode * 397) ^ Angle.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)HorizontalAlignment;
                hashCode = (hashCode * 397) ^ (int)VerticalAlignment;
                hashCode = (hashCode * 397) ^ AutoScale.GetHashCode();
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
            // If the base copy is not a WatermarkAnnotation, a new default instance is returned
            // and none of this object's values are carried over.
            if (!(base.Clone() is WatermarkAnnotation annotation))
                return new WatermarkAnnotation();
            annotation.Opacity = Opacity;
            annotation.Box = Box;
            annotation.Angle = Angle;
            annotation.FontSize = FontSize;
            annotation.FontFamily = FontFamily;
            annotation.FontColor = FontColor;
            annotation.Text = Text;
            annotation.AutoScale = AutoScale;
            return annotation;
        }
    }
}
