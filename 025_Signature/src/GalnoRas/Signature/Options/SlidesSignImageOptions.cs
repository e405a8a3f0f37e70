using System.IO;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Options for signing the image with an image
    /// </summary>
    public class SlidesSignImageOptions : SignImageOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignImageOptions" /> class.
        /// </summary>
        public SlidesSignImageOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignImageOptions" /> class.
        /// </summary>
        /// <param name="imageStream">The signature image stream.</param>
        public SlidesSignImageOptions(Stream imageStream)
            : base(imageStream)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSignImageOptions" /> class.
        /// </summary>
        /// <param name="guid">The configuration guid.</param>
        public SlidesSignImageOptions(string guid) : base(guid) { }
    }
}
