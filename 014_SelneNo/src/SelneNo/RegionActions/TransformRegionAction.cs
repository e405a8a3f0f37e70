/*
 * Holds a Matrix and returns it from GetShape with the TransformRegion action type; equality and
 * hashing depend only on that matrix.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class TransformRegionAction : RegionAction
    {
        [SerializedAttribute]
        private Matrix transform;

        public TransformRegionAction(Matrix transform)
        {
            this.transform = transform;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.transform;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.TransformRegion;
        }

        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                TransformRegionAction other = obj as TransformRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// A null matrix yields 0; otherwise the matrix's own hash is used. Two actions therefore
        /// compare and hash according to the Matrix type's equality.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.transform == null)
            {
                return 0;
            }

            return this.transform.GetHashCode();
        }

        /// <summary>
        /// object.Equals makes two null matrices equal and a single null unequal, without
        /// dereferencing either.
        /// </summary>
        private bool IsEqualTo(TransformRegionAction other)
        {
            return object.Equals(this.transform, other.transform);
        }
    }
}
