/*
 * Extends CmxContainer with a serialized bounding rectangle and folds it into the inherited
 * equality and hash.
 */
using System;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx.ObjectModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CmxProcedure : CmxContainer
    {
        private RectangleF boundBox;

        [JsonProperty]
        public RectangleF BoundBox
        {
            get { return boundBox; }
            set { boundBox = value; }
        }

        protected bool Equals(CmxProcedure other)
        {
            // Base equality runs first, so procedures that differ in inherited state are unequal
            // whatever their boxes.
            return base.Equals(other) && BoundBox.Equals(other.BoundBox);
        }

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
            // The exact runtime type must match, so a CmxContainer never equals a CmxProcedure.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CmxProcedure)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the base hash times 397 wrap before it is XORed with the box's
                // hash.
                return (base.GetHashCode() * 397) ^ BoundBox.GetHashCode();
            }
        }
    }
}
