/*
 * Base for IFC entities whose identity is the integer EntityLabel. Id is that label as text, and
 * both equality and the hash code depend on the label alone. So two separate instances with the
 * same label compare equal and collide in hashed collections. Childs starts as an empty list
 * assigned once by the constructor.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc
{
    [ComVisible(false)]
    public abstract class IfcEntityBase : IIfcEntity, IDrawingEntity
    {
        private IEnumerable<IDrawingEntity> drawables;
        private IIfcEntityCollection ownerHistory;
        private int entityLabel;

        /// <summary>
        /// Childs is set only here, through the private SetDrawable, so it starts as an empty list
        /// rather than null.
        /// </summary>
        protected IfcEntityBase()
        {
            SetDrawable(new List<IDrawingEntity>());
        }

        public string Id
        {
            get { return EntityLabel.ToString(); }
        }

        /// <summary>
        /// Gets the childs.
        /// </summary>
        /// <value>The childs.</value>
        public IEnumerable<IDrawingEntity> Childs
        {
            get { return drawables; }
        }

        private void SetDrawable(IEnumerable<IDrawingEntity> value)
        {
            this.drawables = value;
        }

        [ContainerAttribute]
        internal IIfcEntityCollection OwnerHistory2
        {
            get { return ownerHistory; }
            private set { ownerHistory = value; }
        }

        /// <summary>
        /// The entity's number in the EXPRESS file.
        /// </summary>
        [EntityLabelAttribute]
        public int EntityLabel
        {
            get { return entityLabel; }
            internal set { entityLabel = value; }
        }

        #region Object impl

        /// <summary>
        /// Only the label is compared, so instances of two different derived types with label 5 are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return obj is IfcEntityBase && ((IfcEntityBase)obj).EntityLabel == EntityLabel;
        }

        public override int GetHashCode()
        {
            // Returning the label keeps the hash consistent with Equals: equal labels give equal
            // hashes.
            return EntityLabel;
        }

        /// <summary>
        /// The null checks use the static object.Equals rather than ==, because == here would call
        /// this operator again and recurse without end. Two nulls are equal, and a null on one side
        /// only is unequal.
        /// </summary>
        public static bool operator ==(IfcEntityBase left, IfcEntityBase right)
        {
            // Check for null on left side.
            if (Equals(left, null))
            {
                if (Equals(right, null))
                {
                    return true;
                }

                return false;
            }

            // left is non-null at this point, so the instance Equals receives any null right and
            // returns false for it.
            return left.Equals(right);
        }

        public static bool operator !=(IfcEntityBase left, IfcEntityBase right)
        {
            // Defined as the negation of == so the two operators can never disagree.
            return !(left == right);
        }

        #endregion
    }
}
