using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents set of metadata properties extracted from a JPEG 2000 image.
    /// </summary>
    /// <seealso cref="CustomPackage" />
    [ComVisible(false)]
    public class Jpeg2000Package : CustomPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Package"/> class.
        /// </summary>
        /// <param name="comments">Collection of image comments.</param>
        internal Jpeg2000Package(string[] comments)
            : base(MetadataType.Jpeg2000) => SetComments(comments);

        /// <summary>
        /// Gets the collection of JPEG 2000 image comments.
        /// </summary>
        /// <value>Collection of JPEG 2000 image comments.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public string[] Comments => GetValue("Comments").ToArray<string>();
        /// <summary>
        /// The array is stored as given and read back through ToArray in the Comments getter.
        /// </summary>
        void SetComments(string[] value) => SetValue("Comments", value);

        /// <summary>
        /// Unlike ImageTypePackage, no base descriptors are yielded here, so Comments is the only
        /// described property.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Comments", Tags.Content.Comment);
        }
    }
}
