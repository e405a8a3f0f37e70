namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Annotation.Models;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Represents the Distance annotation<br/> definition.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class DistanceAnnotation : AnnotationBase, IDistanceAnnotation, IEquatable<DistanceAnnotation>
    {
        public DistanceAnnotation()
        {
            // Fixes the kind at construction, so every instance, including the default one Clone
            // may return, reports Distance.
            this.Type = AnnotationType.Distance;
        }


        /// <summary>
        /// Gets or sets the box.
        /// </summary>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the color of the pen.
        /// </summary>
        public int? PenColor { get; set; }

        /// <summary>
        /// Gets or sets the style of the pen.
        /// </summary>
        public PenStyle? PenStyle { get; set; }

        /// <summary>
        /// Gets or sets the width of the pen.
        /// </summary>
        public byte? PenWidth { get; set; }

        /// <summary>
        /// Indicates whether other object equals to current one.
        /// </summary>
        public bool Equals(DistanceAnnotation other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            // Nullable.Equals counts two nulls as equal and a null against a value as unequal.
            return base.Equals(other)
                && this.Box.Equals(other.Box)
                && Nullable.Equals(this.Opacity, other.Opacity)
                && Nullable.Equals(this.PenColor, other.PenColor)
                && Nullable.Equals(this.PenStyle, other.PenStyle)
                && Nullable.Equals(this.PenWidth, other.PenWidth);
        }

        /// <summary>
        /// Indicates whether other object equals to current one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            // Requiring the exact runtime type keeps Equals symmetric: a subclass instance never
            // equals a plain DistanceAnnotation.
            if (obj.GetType() != this.GetType())
                return false;

            return ((IEquatable<DistanceAnnotation>)this).Equals((DistanceAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets hashCode * 397 wrap past int.MaxValue instead of throwing in a
            // checked build.
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Each step multiplies by 397 and then XORs in the next field, so field order
                // changes the result. Starting from 1 with a Box hash of 5 gives 397 ^ 5 = 392.
                hashCode = (hashCode * 397) ^ this.Box.GetHashCode();
                // A null nullable hashes to 0.
                hashCode = (hashCode * 397) ^ this.Opacity.GetHashCode();
                hashCode = (hashCode * 397) ^ this.PenColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.PenStyle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.PenWidth.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            var clone = base.Clone() as DistanceAnnotation;

            // If the base copy is not a DistanceAnnotation, a default instance comes back with
            // none of these values.
            if (clone == null)
            return new DistanceAnnotation();

            clone.Opacity = this.Opacity;
            clone.Box = this.Box;
            clone.PenColor = this.PenColor;
            clone.PenStyle = this.PenStyle;
            clone.PenWidth = this.PenWidth;
            return clone;
        }
    }
}
