/*
 * Holds a text redaction annotation as a point list and a font color on top of AnnotationBase,
 * with the constructor setting Type to TextRedaction. Equality combines base state with a
 * point-list comparison from Point. GetHashCode mixes the base hash with the point count. Clone
 * gives the copy a list of its own.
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
    ///     Represents text redaction annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class TextRedactionAnnotation : AnnotationBase, ITextRedactionAnnotation, IEquatable<TextRedactionAnnotation>
    {
        private int? _fontColor;
        private List<Point> _points;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRedactionAnnotation" /> class.
        /// </summary>
        public TextRedactionAnnotation()
        {
            Type = AnnotationType.TextRedaction;
        }

        /// <summary>
        ///     Gets or sets points <see cref="List{GalnoRas.Annotation.Models.AnnotationModels.Point}" />.
        /// </summary>
        public List<Point> Points
        {
            get => _points;
            set => _points = value;
        }

        /// <summary>
        ///     Gets or sets font color
        /// </summary>
        /// <value>The font color.</value>
        public int? FontColor
        {
            get => _fontColor;
            set => _fontColor = value;
        }

        public bool Equals(TextRedactionAnnotation other)
        {
            // A null argument is unequal, and the same reference is equal without comparing lists.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists are handed to Point.PointListsEqual as they are, including when either of
            // them is null.
            return base.Equals(other) && Point.PointListsEqual(Points, other.Points);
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

            // Only an object of exactly this runtime type reaches the typed comparison, so a
            // subclass instance never matches here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TextRedactionAnnotation) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the point count is mixed in: 397 times the base hash, xored with the count,
                // or with 0 for a null list. Two annotations with different points but the same
                // count therefore get the same hash, and Equals decides between them.
                var hashCode = base.GetHashCode() * 397;
                hashCode = hashCode ^ (Points != null ? Points.Count : 0);
                return hashCode;
            }
        }

        public override object Clone()
        {
            var annotation = base.Clone() as TextRedactionAnnotation;
            if (annotation == null)
            {
                return new TextRedactionAnnotation();
            }
            // Replaces the list carried over by base.Clone with a new list holding the same items,
            // so adding or removing points on the clone leaves this instance's list unchanged.
            annotation.Points = annotation.Points != null ? new List<Point>(annotation.Points) : null;
            return annotation;
        }
    }
}
