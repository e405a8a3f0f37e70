namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Represents the Ellipse annotation<br/> definition.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class EllipseAnnotation : AnnotationBase, IEllipseAnnotation, IEquatable<EllipseAnnotation>
    {
        public EllipseAnnotation()
        {
            // Fixes the kind at construction, so even the default instance Clone may return
            // reports Ellipse.
            this.Type = AnnotationType.Ellipse;
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public int? BackgroundColor { get; set; }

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
        public bool Equals(EllipseAnnotation other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            // The lifted == on int? and Nullable.Equals both treat two nulls as equal and a null
            // against a value as unequal.
            return base.Equals(other)
                && this.BackgroundColor == other.BackgroundColor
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

            // An exact type match keeps equality symmetric between this class and any subclass.
            if (obj.GetType() != this.GetType())
                return false;

            // Routes to the typed overload, so both entry points share one comparison.
            return ((IEquatable<EllipseAnnotation>)this).Equals((EllipseAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow rather than throw.
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Each field is multiplied in by 397 and XORed, so reordering these lines changes
                // every hash. A null BackgroundColor contributes 0.
                hashCode = (hashCode * 397) ^ this.BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Box.GetHashCode();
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
            var clone = base.Clone() as EllipseAnnotation;

            // If the base copy is not an EllipseAnnotation, a default instance is returned instead
            // of a copy.
            if (clone == null)
            return new EllipseAnnotation();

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
