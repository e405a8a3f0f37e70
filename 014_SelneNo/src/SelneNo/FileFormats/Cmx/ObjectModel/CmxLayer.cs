/*
 * Models one CMX layer: a container of elements plus flags, a name, a number and a visibility
 * flag, all exposed as JSON-serialized properties. Equality and hashing build on the container's
 * element comparison and add these four values, so two layers match only when their elements and
 * every layer property agree.
 */
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx.ObjectModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CmxLayer : CmxContainer
    {
        public const string MasterDesktopLayerName = "Master Desktop";

        private uint flags;
        private string name;
        private int number;
        private bool isVisible;

        [JsonProperty]
        public uint Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        [JsonProperty]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [JsonProperty]
        public int Number
        {
            get { return this.number; }
            set { this.number = value; }
        }

        [JsonProperty]
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }

        /// <summary>
        /// The static string.Equals treats two null names as equal and a null name as different
        /// from any other name.
        /// </summary>
        protected bool Equals(CmxLayer other)
        {
            return base.Equals(other) 
                   && this.Flags == other.Flags 
                   && string.Equals(this.Name, other.Name)
                   && this.Number == other.Number 
                   && this.IsVisible == other.IsVisible;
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((CmxLayer)obj);
        }

        public override int GetHashCode()
        {
            // The hash multiplies by 397 and XORs in each property, and unchecked lets the
            // arithmetic wrap on overflow. For example, with a base hash of 0, Flags 1, Name null,
            // Number 2 and IsVisible true: the steps give 1, then 397, then 157611, then 62571567
            // XOR 1 = 62571566.
            unchecked
            {
                var hashCode = base.GetHashCode();
                // In this unchecked context the uint is reinterpreted as an int, so a flag value
                // of 0xFFFFFFFF adds -1.
                hashCode = (hashCode * 397) ^ (int)this.Flags;
                // A null name adds 0, which matches Equals treating two null names as equal.
                hashCode = (hashCode * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Number;
                hashCode = (hashCode * 397) ^ this.IsVisible.GetHashCode();
                return hashCode;
            }
        }
    }
}
