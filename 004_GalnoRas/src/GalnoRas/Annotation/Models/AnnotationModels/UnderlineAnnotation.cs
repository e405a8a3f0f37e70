/*
 * Holds an underline annotation on top of AnnotationBase, with Type set to TextUnderline: font,
 * background and underline colors, opacity and a point list. Equals checks base state, then the
 * colors, opacity and points. GetHashCode mixes the same values and uses an order-independent sum
 * for the points. Clone copies the scalar values and gives the copy its own point list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;


namespace GalnoRas.Annotation.Models.AnnotationModels
{
    /// <summary>
    ///     Represents underline annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class UnderlineAnnotation : AnnotationBase, IUnderlineAnnotation, IEquatable<UnderlineAnnotation>
    {
        private int? _fontColor;
        private int? _backgroundColor;
        private int? _underlineColor;
        private double? _opacity;
        private List<Point> _points;

        /// <summary>
        ///     Initializes a new instance of the <see cref="UnderlineAnnotation" /> class.
        /// </summary>
        public UnderlineAnnotation()
        {
            Type = AnnotationType.TextUnderline;
        }

        /// <inheritdoc />
        public int? FontColor
        {
            get => _fontColor;
            set => _fontColor = value;
        }

        /// <inheritdoc />
        public int? BackgroundColor
        {
            get => _backgroundColor;
            set => _backgroundColor = value;
        }

        /// <inheritdoc />
        public int? UnderlineColor
        {
            get => _underlineColor;
            set => _underlineColor = value;
        }

        /// <inheritdoc />
        public double? Opacity
        {
            get => _opacity;
            set => _opacity = value;
        }

        /// <inheritdoc />
        public List<Point> Points
        {
            get => _points;
            set => _points = value;
        }

        public bool Equals(UnderlineAnnotation other)
        {
            // A null argument is unequal, and the same reference is equal without comparing any
            // field.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Opacity goes through Nullable.Equals, so two NaN opacities count as equal. Points
            // are compared by Point.PointListsEqual, and the colors use ==, where two nulls match.
            return base.Equals(other) && FontColor == other.FontColor && Nullable.Equals(Opacity, other.Opacity) &&
                   Point.PointListsEqual(Points, other.Points) && BackgroundColor == other.BackgroundColor &&
                   UnderlineColor == other.UnderlineColor;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals one of this
            // class through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((UnderlineAnnotation) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and xors in the next hash, wrapping on overflow. A
                // nullable with no value contributes 0.
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ UnderlineColor.GetHashCode();
                hashCode = (hashCode * 397) ^ Opacity.GetHashCode();
                // The points enter through a helper that returns 0 for a null list, so a null list
                // and an empty list hash alike.
                hashCode = (hashCode * 397) ^ GetPointsHashCode(Points);
                return hashCode;
            }
        }

        /// <summary>
        /// Sums each point's hash from the default comparer, wrapping on overflow. Addition ignores
        /// order, so points hashing to 5 and 7 give 12 in either order.
        /// </summary>
        private static int GetPointsHashCode(List<Point> points)
        {
            if (points == null)
            {
                return 0;
            }

            unchecked
            {
                var hash = 0;
                foreach (var point in points)
                {
                    hash += EqualityComparer<Point>.Default.GetHashCode(point);
                }

                return hash;
            }
        }

        public override object Clone()
        {
            var annotation = base.Clone() as UnderlineAnnotation;
            if (annotation == null)
            {
                // If base.Clone does not give an UnderlineAnnotation, a fresh default instance is
                // returned that carries none of this instance's values.
                return new UnderlineAnnotation();
            }

            // Copies the scalar properties onto the clone. It then swaps the list left by
            // base.Clone for a new list with the same items, so adding or removing points on the
            // clone does not reach this instance.
            annotation.Opacity = Opacity;
            annotation.FontColor = FontColor;
            annotation.BackgroundColor = BackgroundColor;
            annotation.UnderlineColor = UnderlineColor;
            annotation.Points = annotation.Points != null ? new List<Point>(annotation.Points) : null;
            return annotation;
        }
    }
}
