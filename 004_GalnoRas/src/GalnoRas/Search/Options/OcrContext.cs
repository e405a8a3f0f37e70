/*
 * Bundles what OCR receives for one image: the image data stream, where the image was found and
 * its file extension. The internal constructor fixes all three values, and they are exposed
 * read-only, so outside code can neither build nor change a context.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class OcrContext
    {
        /// <summary>
        /// Kept exactly as passed in; nothing in this class reads, rewinds or closes the stream.
        /// </summary>
        private Stream imageStream;
        private ImageLocation imageLocation;
        private string imageFileExtension;
        internal OcrContext(Stream stream, ImageLocation location, string extension)
        {
            SetImageStream(stream);
            SetImageLocation(location);
            SetImageFileExtension(extension);
        }
        public Stream ImageStream
        {
            get
            {
                return imageStream;
            }
        }
        private void SetImageStream(Stream stream)
        {
            imageStream = stream;
        }
        public ImageLocation ImageLocation
        {
            get
            {
                return imageLocation;
            }
        }
        private void SetImageLocation(ImageLocation location)
        {
            imageLocation = location;
        }
        public string ImageFileExtension
        {
            get
            {
                return imageFileExtension;
            }
        }
        private void SetImageFileExtension(string extension)
        {
            imageFileExtension = extension;
        }
    }
}
