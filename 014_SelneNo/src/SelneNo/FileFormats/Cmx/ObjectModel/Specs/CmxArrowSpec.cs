/*
 * Extends CmxPathSpec with a serialized arrow offset and folds it into the inherited equality and
 * hash.
 */
using System;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx.ObjectModel.Specs
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CmxArrowSpec : CmxPathSpec
    {
        private float arrowOffset;

        [JsonProperty]
        public float ArrowOffset
        {
            get { return arrowOffset; }
            set { arrowOffset = value; }
        }

        protected bool Equals(CmxArrowSpec other)
        {
            // Base path equality is checked first. The float uses Equals rather than ==, so two
            // NaN offsets still compare equal.
            return base.Equals(other) && ArrowOffset.Equals(other.ArrowOffset);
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
            // The exact runtime type must match, so a plain CmxPathSpec never equals an arrow
            // spec.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CmxArrowSpec)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the base hash times 397 wrap before it is XORed with the offset's
                // hash.
                return (base.GetHashCode() * 397) ^ ArrowOffset.GetHashCode();
            }
        }
    }
}
