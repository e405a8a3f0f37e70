/*
 * Wraps a stream that holds image data, decodes it into an Image on first access and caches the
 * result. On disposal it disposes the decoded image, and it disposes the stream only when
 * shouldDisposeSource was true at construction.
 */
using System.IO;

namespace SelneNo
{
    /// <summary>
    /// Represents base class for images to embeds into others.
    /// </summary>
    public class EmbeddedImage : DisposableObject
    {
        private readonly Stream sourceStream;
        private Image sourceImage;
        private readonly bool shouldDisposeSource;

        internal EmbeddedImage(Stream sourceStream, bool shouldDisposeSource)
        {
            this.sourceStream = sourceStream;
            this.shouldDisposeSource = shouldDisposeSource;
        }

        public Image Image
        {
            get
            {
                // The stream is decoded only once; later reads return the cached instance without
                // touching the stream again.
                if (this.sourceImage == null)
                {
                    this.sourceImage = Image.Load(this.sourceStream);
                }

                return this.sourceImage;
            }
        }

        protected override void ReleaseManagedResources()
        {
            // When shouldDisposeSource is false, the stream belongs to the caller and is left
            // open.
            if (this.shouldDisposeSource && this.sourceStream != null)
            {
                this.sourceStream.Dispose();
            }

            if (this.sourceImage != null)
            {
                this.sourceImage.Dispose();
            }

            base.ReleaseManagedResources();
        }
    }
}
