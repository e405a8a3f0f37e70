/*
 * Describes a brush that tiles an image taken from either a file path or a stream, both held in
 * one lazily created ImageSourceData. CreateBrush and ConvertImageStream load the stream through
 * the settings and rewind it when it is seekable. The first turns it into a GDI+ texture brush and
 * the second into a StreamImage.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    public class TextureBrush : Brush
    {
        public TextureBrush(string imageFilePath)
        {
            ImageFilePath = imageFilePath;
        }

        public TextureBrush(Stream imageStream)
        {
            ImageStream = imageStream;
        }

        /// <summary>
        /// Created on first use by GetImageSource; either constructor reaches it through a property
        /// setter, so it is set once construction ends.
        /// </summary>
        private ImageSourceData __ImageSource;

        public string ImageFilePath
        {
            get { return GetImageSource().GetFilePath(); }
            set { GetImageSource().SetFilePath(value); }
        }

        public Stream ImageStream
        {
            get { return GetImageSource().GetContentStream(); }
            set { GetImageSource().SetContentStream(value); }
        }

        /// <summary>
        /// Lazy creation makes the path and stream properties share one holder.
        /// </summary>
        internal ImageSourceData GetImageSource()
        {
            if (this.__ImageSource == null)
            {
                this.__ImageSource = new ImageSourceData();
            }
            return this.__ImageSource;
        }

        internal override System.Drawing.Brush CreateBrush(SignatureSettings settings, int width = 1, int height = 1)
        {
            System.Drawing.Brush result = null;
            var stream = GetImageSource().LoadStream(settings);
            // Rewinding makes decoding start at the first byte if the stream was read before; a
            // stream that cannot seek is used from its current position.
            StreamUtility.RewindIfSeekable(stream);
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                // The brush uses only the image area from (0,0) of size width by height; with the
                // defaults that is the single top-left pixel.
                var size = new System.Drawing.Rectangle(0, 0, width, height);
                result = new System.Drawing.TextureBrush(image, size);
            }
            return result;
        }

        internal StreamImage ConvertImageStream(SignatureSettings settings)
        {
            // Uses the same loading and rewind steps as CreateBrush, but hands the stream to
            // ImageReader.CreateEngine instead of System.Drawing.
            var stream = GetImageSource().LoadStream(settings);
            StreamUtility.RewindIfSeekable(stream);
            return ImageReader.CreateEngine(stream);
        }
    }
}
