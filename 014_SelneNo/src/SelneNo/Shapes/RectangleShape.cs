using SelneNo.ShapeSegments;

#if !LINUX
using Newtonsoft.Json;
#endif
using System;

namespace SelneNo.Shapes
{
    /// <summary>
    /// Defines the RectangleShape
    /// </summary>
    [Serializable]
#if !LINUX
    [JsonObject(MemberSerialization.OptIn)]
#endif
    public class RectangleShape : RectangleProjectedShape
    {
        /// <summary>
        /// Gets or sets Segments Of RectangleShape
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override ShapeSegment[] Segments
        {
            get => this.HasSegments ? new ShapeSegment[]
                {
                    new LineSegment(LeftTop, RightTop),
                    new LineSegment(RightTop, RightBottom),
                    new LineSegment(RightBottom, LeftBottom),
                    new LineSegment(LeftBottom, LeftTop)
                } : new ShapeSegment[0];
        }

        /// <summary>
        /// The equals
        /// </summary>
        /// <param name="obj">The object<see cref="object"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((RectangleShape)obj);
        }

        /// <summary>
        /// The GetHashCode
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = LeftTop.GetHashCode();
                hashCode = (hashCode * 397) ^ RightTop.GetHashCode();
                hashCode = (hashCode * 397) ^ LeftBottom.GetHashCode();
                hashCode = (hashCode * 397) ^ RightBottom.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The Equals
        /// </summary>
        /// <param name="other">The other<see cref="RectangleShape"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected bool Equals(RectangleShape other)
        {
            return this.LeftTop.Equals(other.LeftTop) && this.RightTop.Equals(other.RightTop) &&
                   this.LeftBottom.Equals(other.LeftBottom) && this.RightBottom.Equals(other.RightBottom);
        }
    }
}
