/*
 * Abstract base for brushes that keeps a JSON-serialized opacity and defines equality on it: two
 * brushes are equal only when their runtime types match exactly and their opacities are equal, and
 * the hash comes from opacity alone.
 */
namespace SelneNo
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Base brush class.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class Brush : DisposableObject
    {
        /// <summary>
        /// The brush opacity.
        /// </summary>
        [JsonProperty]
        private float opacity;

        /// <summary>
        /// Gets or sets the brush opacity.
        /// </summary>
        /// <value><see cref="float"/>The brush opacity.</value>
        public float Opacity
        {
            get
            {
                return this.opacity;
            }

            set
            {
                this.opacity = value;
            }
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

            // Exact type comparison rather than a cast check, so a brush never equals an instance
            // of another brush type, even with the same opacity.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((Brush)obj);
        }

        public override int GetHashCode()
        {
            return this.opacity.GetHashCode();
        }

        protected bool Equals(Brush other)
        {
            // float.Equals treats NaN as equal to NaN, unlike ==, which keeps this consistent with
            // GetHashCode.
            return this.opacity.Equals(other.opacity);
        }
    }
}
