using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stl.StlObjects
{
    /// <summary>
    /// Represents 3d vertex.
    /// </summary>
    [ComVisible(false)]
    public class VertexDataUnit : IEquatable<VertexDataUnit>
    {
        /// <summary>
        /// The coordinates are mutable through the internal setters below. Changing one alters the
        /// hash code, so do not change a vertex while it sits in a hash set or is used as a
        /// dictionary key.
        /// </summary>
        private float x;
        private float y;
        private float z;

        /// <summary>
        /// Initializes a new instance of the <see cref="VertexDataUnit"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public VertexDataUnit(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Gets X value.
        /// </summary>
        public float X => x;

        internal void SetX(float x) => this.x = x;

        /// <summary>
        /// Gets Y value.
        /// </summary>
        public float Y => y;

        internal void SetY(float y) => this.y = y;

        /// <summary>
        /// Gets Z value.
        /// </summary>
        public float Z => z;

        internal void SetZ(float z) => this.z = z;

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="a">Data unit one to check for equality.</param>
        /// <param name="b">Data unit two to check for equality.</param>
        /// <returns>Is euqal value flag.</returns>
        public static bool operator == (VertexDataUnit a, VertexDataUnit b)
        {
            return (Equals(a, b));
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="a">Data unit one to check for equality.</param>
        /// <param name="b">Data unit two to check for equality.</param>
        /// <returns>Is not euqal value flag.</returns>
        public static bool operator != (VertexDataUnit a, VertexDataUnit b)
        {
            return (!Equals(a, b));
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">Another vertex.</param>
        /// <returns>Is equal flag.</returns>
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

            // The type check above means a subclass instance never equals a base instance here,
            // even with the same coordinates.
            return this.Equals((VertexDataUnit)obj);
        }

        /// <summary>
        /// Determines whether the specified vertex data unit is equal to this instance.
        /// </summary>
        /// <param name="other">Another vertex data unit.</param>
        /// <returns>Is equal flag.</returns>
        public bool Equals(VertexDataUnit other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A nonzero float difference is never below double.Epsilon, so this is exact equality
            // of coordinates. A NaN coordinate makes the vertex unequal to any other instance, and
            // true only when both sides are the same reference.
            return Math.Abs(this.X - other.X) < double.Epsilon &&
                Math.Abs(this.Y - other.Y) < double.Epsilon &&
                Math.Abs(this.Z - other.Z) < double.Epsilon;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // XOR is order-insensitive, so (1,2,3) and (3,2,1) hash alike. Equals still separates
            // them.
            return this.x.GetHashCode() ^ this.y.GetHashCode() ^ this.z.GetHashCode();
        }
    }
}
