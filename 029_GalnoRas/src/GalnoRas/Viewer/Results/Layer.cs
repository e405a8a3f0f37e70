using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Drawing layer.
    /// </summary>
    [Serializable]
    public sealed class Layer : IEquatable<Layer>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        public Layer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        /// <param name="name">Layer name.</param>
        public Layer(string name) : this(name, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        /// <param name="name">Layer name.</param>
        /// <param name="visible">Visibility.</param>
        public Layer(string name, bool visible)
        {
            // Names must not be null or empty. The single-argument constructor also comes through
            // here, with visible set to true.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(ErrorMessages.GetLabel(), "name");
            }

            Name = name;
            Visible = visible;
        }

        /// <summary>
        /// Gets or sets the name of the layer.
        /// </summary>
        /// <value>The name of the layer.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Layer"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Layer other)
        {
            // Null is checked first, so the reference check and field reads below always have an
            // instance.
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals is ordinal and case-sensitive, so "Roads" and "roads" differ. Two
            // layers without a name are equal when their visibility matches.
            return string.Equals(Name, other.Name) && Visible == other.Visible;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Layer is sealed, so the pattern only matches exact Layer instances.
            return obj is Layer layer && Equals(layer);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Name's hash is multiplied by 397 and then mixed with the visibility hash, which is 1
            // for true and 0 for false. A nameless visible layer hashes to 1. Name and Visible are
            // settable, so changing them after a Layer is placed in a hash set or dictionary key
            // changes its hash.
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Visible.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Gives, e.g., "Roads [Hidden]". A null name leaves only the bracketed state.
            return Visible ? $"{Name} [Visible]" : $"{Name} [Hidden]";
        }

        /// <summary> Tests whether the supplied <see cref="Layer"/> instances are equal. </summary>
        /// <param name="left"> Left operand. </param>
        /// <param name="right"> Right operand. </param>
        /// <returns> Returns <c> true </c> if the instances have the same value, otherwise <c> false </c> . </returns>
        public static bool operator ==(Layer left, Layer right) => Equals(left, right);

        /// <summary> Tests whether the supplied <see cref="Layer"/> instances are not equal. </summary>
        /// <param name="left"> Left operand. </param>
        /// <param name="right"> Right operand. </param>
        /// <returns> Returns <c> true </c> if the instances have different values, otherwise <c> false </c> . </returns>
        public static bool operator !=(Layer left, Layer right) => !Equals(left, right);
    }
}
