namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Arrow annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ArrowAnnotation : AnnotationBase, IArrowAnnotation,
                                   IBox, IOpacity, IPenColor, IPenStyle, IPenWidth,
                                   IEquatable<ArrowAnnotation>
    {
        public ArrowAnnotation()
        {
            // Setting Type here lets the base comparison and hash tell arrow annotations apart
            // from other kinds.
            this.Type = AnnotationType.Arrow;
        }

        /// <summary>
        /// Gets or sets location.
        /// </summary>
        /// <value>Arrow rectangle.</value>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets opacity.
        /// </summary>
        /// <value>Arrow opacity.</value>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets line color.
        /// </summary>
        /// <value>Border color.</value>
        public int? PenColor { get; set; }

        /// <summary>
        /// Gets or sets line style.
        /// </summary>
        /// <value>Border style.</value>
        public PenStyle? PenStyle { get; set; }

        /// <summary>
        /// Gets or sets line thickness.
        /// </summary>
        /// <value>Border thickness.</value>
        public byte? PenWidth { get; set; }

        /// <summary>
        /// Indicates whether the current <see cref="ArrowAnnotation"/> object is equal to another
        /// <see cref="ArrowAnnotation"/> object.
        /// </summary>
        /// <param name="other">
        /// An <see cref="ArrowAnnotation"/> object to compare with this object.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the target <see cref="other"/> is equal to this object;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool Equals(ArrowAnnotation other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This adds the box, opacity and pen settings to the base fields; there is no
            // background color on arrows. Nullable.Equals treats two null or two NaN opacities as
            // equal.
            return base.Equals(other)
                   && this.Box.Equals(other.Box)
                   && Nullable.Equals(this.Opacity, other.Opacity)
                   && this.PenColor == other.PenColor
                   && this.PenStyle == other.PenStyle
                   && this.PenWidth == other.PenWidth;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An area annotation, or any subclass of ArrowAnnotation, never matches an arrow
            // annotation through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((ArrowAnnotation) obj);
        }

        /// <summary>
        /// Serves as a hash function for an <see cref="ArrowAnnotation"/> object.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="ArrowAnnotation"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash keeps the base hash so message, page and type still contribute, and
                // null members hash to 0 like zero values.
                var hashCode = base.GetHashCode() * 397;

                hashCode = (hashCode ^ this.Box.GetHashCode()) * 397;
                hashCode = (hashCode ^ this.Opacity.GetHashCode()) * 397;
                hashCode = ((hashCode ^ this.PenColor.GetHashCode()) * 397 ^
                           this.PenStyle.GetHashCode()) * 397 ^ this.PenWidth.GetHashCode();

                return hashCode;
            }
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns><see cref="ArrowAnnotation"/> cloned instance.</returns>
        public override object Clone()
        {
            if (!(base.Clone() is ArrowAnnotation clone))
            {
                // This fallback returns a blank arrow annotation with only its type set, not a
                // copy of this one.
                return new ArrowAnnotation();
            }

            // These values were already copied by MemberwiseClone in the base, so these
            // assignments leave them unchanged.
            clone.Opacity = this.Opacity;
            clone.Box = this.Box;
            clone.PenColor = this.PenColor;
            clone.PenStyle = this.PenStyle;
            clone.PenWidth = this.PenWidth;

            return clone;
        }
    }
}
