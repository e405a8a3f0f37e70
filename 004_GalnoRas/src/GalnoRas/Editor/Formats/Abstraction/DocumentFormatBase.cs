namespace GalnoRas.Editor.Formats.Abstraction
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the contract to be followed by all supported plugin's formats.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Extension}")]
    [ComVisible(false)]
    public abstract class DocumentFormatBase : FormatFamilyBase, IDocumentFormat, IEquatable<IDocumentFormat>
    {
        #region Properties

        /// <summary>
        /// Gets the document MIME type.
        /// </summary>
        public string Mime { get; }

        /// <summary>
        /// Gets the document extension including leading '.' (dot).
        /// </summary>
        public string Extension { get; }

        public FormatFamilies FormatFamily { get; }
        #endregion

        #region Constructor
        protected DocumentFormatBase(int id, string name, string mime, string extension, FormatFamilies formatFamily) : base(id, name)
        {
            Mime = mime;
            Extension = extension;
            FormatFamily = formatFamily;
        }
        #endregion

        #region Implicit cast operator
        /// <summary>
        /// Converting returns Extension, including its leading dot. Converting a null instance
        /// throws NullReferenceException.
        /// </summary>
        public static implicit operator string(DocumentFormatBase extension)
        {
            return extension.Extension;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the first <see cref="DocumentFormatBase"/> instance of type <typeparamref name="T"/> that satisfies the <paramref name="predicate"/>.
        /// </summary>
        /// <param name="predicate">The condition to be satisfied.</param>
        private static T FindFirst<T>(Func<T, bool> predicate) where T : DocumentFormatBase
        {
            // Returns null when no format of type T matches the predicate.
            return GetAll<T>().FirstOrDefault(predicate);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override int GetHashCode()
        {
            // Start with a seed value
            int result = 527;

            // Using some prime numbers
            result = (result + base.GetHashCode()) * 31;
            // A null Mime, Extension or FormatFamily contributes 0. Overflow wraps, because
            // arithmetic is unchecked by default. The seed step computes (527 + base hash) * 31.
            result = ((result + (Mime?.GetHashCode() ?? 0)) * 31 + (Extension?.GetHashCode() ?? 0)) * 31 + (FormatFamily?.GetHashCode() ?? 0);

            return result;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(IDocumentFormat other)
        {
            // The cast routes to the override below. An IDocumentFormat that does not derive from
            // DocumentFormatBase, or null, compares unequal.
            return this.Equals((object)other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns><c>True</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as DocumentFormatBase;

            if (other != null)
            {
                // The runtime types must match exactly, so a subclass never equals its base type.
                // Id and FormatFamily must match, and Name, Mime and Extension must match ignoring
                // case. Mime, Extension and FormatFamily must be non-null on this instance, since
                // Equals is called on them.
                return GetType() == obj.GetType() && Id == other.Id &&
                       string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase) &&
                       Mime.Equals(other.Mime, StringComparison.InvariantCultureIgnoreCase) &&
                       Extension.Equals(other.Extension, StringComparison.InvariantCultureIgnoreCase) &&
                       FormatFamily.Equals(other.FormatFamily);
            }

            return false;
        }
        #endregion
    }
}
