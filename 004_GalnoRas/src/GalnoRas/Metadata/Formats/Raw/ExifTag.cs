using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;


namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Represents an abstract tag of <see cref="RawExifPackage"/>.
    /// </summary>
    [ComVisible(false)]
    public abstract class ExifTag : MetadataProperty
    {
        private object objectValue;

        /// <summary>
        /// Name is the identifier's ToString form. The base receives the PropertyValue, while the
        /// raw object is kept separately for GetValue.
        /// </summary>
        internal ExifTag(ExifTagID id, TiffTagType type, PropertyValue value, object objValue)
            : base(id.ToString(), value)
        {
            // A null raw value throws here, reported under the name "value".
            Guard.ThrowIfNull(objValue, "value");

            TagID = id;
            TagType = type;
            objectValue = objValue;
        }

        /// <summary>
        /// Gets a tag type.
        /// </summary>
        public TiffTagType TagType { get; private set; }

        /// <summary>
        /// Gets a tag identifier.
        /// </summary>
        public ExifTagID TagID { get; private set; }

        /// <summary>
        /// Returns the object given at construction, not the PropertyValue held by the base.
        /// </summary>
        internal object GetValue()
        {
            return objectValue;
        }
    }
}
