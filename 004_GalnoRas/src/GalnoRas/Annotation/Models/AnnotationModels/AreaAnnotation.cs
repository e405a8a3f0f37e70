namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Area annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class AreaAnnotation : AnnotationBase, IAreaAnnotation,
                                  IBackgroundColor, IBox, IOpacity, IPenColor, IPenStyle, IPenWidth,
                                  IEquatable<AreaAnnotation>
    {
        public AreaAnnotation()
        {
            // Setting Type here lets the base comparison and hash tell area annotations apart from
            // other kinds.
            this.Type = AnnotationType.Area;
        }

        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        /// <value>Area color.</value>
        public int? BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets location.
        /// </summary>
        /// <value>Area rectangle.</value>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets opacity.
        /// </summary>
        /// <value>Area opacity.</value>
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
        /// Indicates whether the current <see cref="AreaAnnotation"/> object is equal to another
        /// <see cref="AreaAnnotation"/> object.
        /// </summary>
        /// <param name="other">
        /// An <see cref="AreaAnnotation"/> object to compare with this object.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the target <see cref="other"/> is equal to this object;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool Equals(AreaAnnotation other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Box, background color, opacity and pen settings are compared on top of the base
            // fields. Lifted == treats two nulls as equal and a null against a value as unequal.
            // Nullable.Equals compares opacity through double.Equals, so two NaN opacities count
            // as equal.
            return base.Equals(other)
                   && this.BackgroundColor == other.BackgroundColor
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

            // An arrow annotation, or any subclass of AreaAnnotation, never matches an area
            // annotation through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((AreaAnnotation) obj);
        }

        /// <summary>
        /// Serves as a hash function for an <see cref="AreaAnnotation"/> object.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="AreaAnnotation"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from the base hash so message, page and type still contribute. A
                // null nullable member hashes to 0, the same as a zero value, and Equals still
                // tells the two apart.
                var hashCode = base.GetHashCode() * 397;

                hashCode = (hashCode ^ this.BackgroundColor.GetHashCode()) * 397;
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
        /// <returns><see cref="AreaAnnotation"/> cloned instance.</returns>
        public override object Clone()
        {
            if (!(base.Clone() is AreaAnnotation clone))
            {
                // This fallback returns a blank area annotation with only its type set, not a copy
                // of this one.
                return new AreaAnnotation();
            }

            // MemberwiseClone in the base has already copied these values, so these assignments
            // leave them unchanged.
            clone.Opacity = this.Opacity;
            clone.Box = this.Box;
            clone.BackgroundColor = this.BackgroundColor;
            clone.PenColor = this.PenColor;
            clone.PenStyle = this.PenStyle;
            clone.PenWidth = this.PenWidth;

            return clone;
        }
    }
}
