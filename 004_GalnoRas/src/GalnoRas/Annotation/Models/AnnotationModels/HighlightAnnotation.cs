namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Represents the High light annotation<br/> definition.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class HighlightAnnotation : AnnotationBase, IHighlightAnnotation, IEquatable<HighlightAnnotation>
    {
        public HighlightAnnotation()
        {
            // Fixes the kind at construction; a default instance returned by Clone still reports
            // TextHighlight.
            this.Type = AnnotationType.TextHighlight;
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public int? BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        public int? FontColor { get; set; }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        public List<Point> Points { get; set; }

        /// <summary>
        /// Indicates whether other object equals to current one.
        /// </summary>
        public bool Equals(HighlightAnnotation other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            // Points are compared through Point.PointListsEqual, not by list reference. For int?
            // the lifted == treats two nulls as equal.
            return base.Equals(other)
                && this.BackgroundColor == other.BackgroundColor
                && this.FontColor == other.FontColor
                && Nullable.Equals(this.Opacity, other.Opacity)
                && Point.PointListsEqual(this.Points, other.Points);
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

            // An exact runtime type match keeps Equals symmetric with subclasses.
            if (obj.GetType() != this.GetType())
                return false;

            return ((IEquatable<HighlightAnnotation>)this).Equals((HighlightAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets hashCode * 397 wrap on overflow instead of throwing.
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ this.BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Opacity.GetHashCode();
                // A null Points list contributes 0.
                hashCode = (hashCode * 397) ^ (Points != null ? Points.Count : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            var clone = base.Clone() as HighlightAnnotation;

            // If base.Clone yields another type, a default HighlightAnnotation comes back with
            // none of these values copied.
            if (clone == null)
            return new HighlightAnnotation();

            clone.Opacity = this.Opacity;
            clone.BackgroundColor = this.BackgroundColor;
            clone.FontColor = this.FontColor;
            // The clone gets its own list, so adding or removing points on either object leaves
            // the other's list unchanged. The Point items themselves are carried over as they are.
            clone.Points = this.Points != null ? new List<Point>(this.Points) : null;
            return clone;
        }
    }
}
