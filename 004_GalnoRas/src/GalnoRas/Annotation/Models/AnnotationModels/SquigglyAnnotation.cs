namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using GalnoRas.Annotation.Options;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Squiggly annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SquigglyAnnotation :
        AnnotationBase,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations.ISquigglyAnnotation,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IFontColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IOpacity,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IPoints,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IBackgroundColor,
        GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.ISquigglyColor,
        System.IEquatable<SquigglyAnnotation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SquigglyAnnotation"/> class.
        /// </summary>
        public SquigglyAnnotation()
        {
            // Every instance is created with the TextSquiggly kind, including the fallback
            // returned by Clone.
            this.Type = AnnotationType.TextSquiggly;
        }

        public int? FontColor { get; set; }

        public int? BackgroundColor { get; set; }

        public int? SquigglyColor { get; set; }

        public double? Opacity { get; set; }

        public List<Point> Points { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(SquigglyAnnotation other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable.Equals compares the doubles with Equals, so two NaN opacities count as
            // equal and two nulls count as equal. The == operator treats NaN differently.
            return base.Equals(other) &&
                FontColor == other.FontColor &&
                Nullable.Equals(Opacity, other.Opacity) &&
                Point.PointListsEqual(Points, other.Points);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            // Both operands are typed as object, so this compares references only.
            if (this == obj)
            {
                return true;
            }

            // An exact type match is required, so a derived instance never equals a
            // SquigglyAnnotation and Equals stays symmetric.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((SquigglyAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The 397 multiplications may overflow int. Unchecked makes them wrap rather than
            // throw.
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ this.FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Opacity.GetHashCode();
                // Each point contributes its own hash in order; a null point list adds nothing.
                if (Points != null)
                {
                    foreach (var point in Points)
                    {
                        hashCode = (hashCode * 397) ^ EqualityComparer<Point>.Default.GetHashCode(point);
                    }
                }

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
            // If base.Clone does not yield a SquigglyAnnotation, a fresh default instance comes
            // back with no fields copied.
            var clone = base.Clone() as SquigglyAnnotation;
            if (clone is null)
            {
                return new SquigglyAnnotation();
            }
            clone.Opacity = Opacity;
            clone.FontColor = FontColor;
            // The clone gets its own List instance, so adding or removing points on it does not
            // change another list. A null list stays null.
            clone.Points = clone.Points != null ? new List<Point>(clone.Points) : null;
            return clone;
        }
    }
}
