using System;

namespace SelneNo.Shapes
{
    /// <summary>
    /// Serializable is not inherited from a base class, so this type has to carry it itself.
    /// </summary>
    [Serializable]
    public class EllipseShape : RectangleShape
    {
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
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

            // Exact type match means an ellipse never equals a RectangleShape with the same state.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((EllipseShape)obj);
        }

        /// <summary>
        /// The hash function is suitable for hashing algorithms and data structures such as a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // No state of its own is compared, so the base hash stays consistent with Equals.
            return base.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        protected bool Equals(EllipseShape other)
        {
            return base.Equals(other);
        }
    }
}
