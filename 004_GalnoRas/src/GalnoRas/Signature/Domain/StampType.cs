namespace GalnoRas.Signature.Domain
{
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the type of text stamp.
    /// </summary>
    [ComVisible(false)]
    public sealed class StampType : System.IEquatable<StampType>
    {
        /// <summary>
        /// These are written only through the private setters, called from the internal
        /// constructor. A StampType therefore never changes after creation, and only this assembly
        /// can create one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _typeIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _typeName;

        /// <summary>
        /// typeName must not be null, because Equals and GetHashCode call members on it and would
        /// throw.
        /// </summary>
        internal StampType(int typeIndex, string typeName)
        {
            this.SetTypeIndex(typeIndex);
            this.SetTypeName(typeName);
        }

        /// <summary>
        /// Gets the type index.
        /// </summary>
        /// <value>
        /// The type index.
        /// </value>
        public int TypeIndex
        {
            get => _typeIndex;
        }

        private void SetTypeIndex(int typeIndex)
        {
            _typeIndex = typeIndex;
        }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <value>
        /// The type name.
        /// </value>
        public string TypeName
        {
            get => _typeName;
        }

        private void SetTypeName(string typeName)
        {
            _typeName = typeName;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(StampType other)
        {
            if (other == null)
            {
                return false;
            }

            // Both index and name must match, and names are compared ordinally and
            // case-sensitively. For example, (0, "Round") and (1, "Round") are not equal.
            if (this.TypeIndex == other.TypeIndex)
            {
                return this.TypeName.Equals(other.TypeName);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // An obj of another type becomes null through the as cast, so the result is false.
            return this.Equals(obj as StampType);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the name only. This stays consistent with Equals because equal instances always
            // have equal names.
            return this.TypeName.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // For index 0 and name "Round" this gives "Stamp Type-0. Round".
            return string.Format("Stamp Type-{0}. {1}", this.TypeIndex, this.TypeName);
        }

        internal static StampType Create(int typeIndex, string typeName)
        {
            return new StampType(typeIndex, typeName);
        }
    }
}
