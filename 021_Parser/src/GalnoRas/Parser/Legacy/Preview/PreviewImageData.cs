using System;
using System.IO;

namespace GalnoRas.Parser.Legacy.Preview
{
    /// <summary>
    /// Preview image data.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class PreviewImageData
    {
        private byte[] contents;

        /// <summary>
        /// Gets the contents.
        /// </summary>
        public byte[] Contents
        {
            get { return contents; }
        }

        /// <summary>
        /// The array is kept by reference and not copied.
        /// </summary>
        internal PreviewImageData(byte[] contents)
        {
            this.setContents(contents);
        }

        private void setContents(byte[] contents)
        {
            this.contents = contents;
        }

        /// <summary>
        /// Copies the image to the specified <see cref="Stream">stream</see>.
        /// </summary>
        /// <returns>Returns opened <see cref="Stream"/>.</returns>
        public Stream ToStream()
        {
            // Each call returns a new stream that the caller must dispose.
            MemoryStream stream = new MemoryStream(Contents.Length);
            stream.Write(Contents, 0, Contents.Length);
            // Rewinds to the start so a reader gets the whole image without seeking.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Copies the image to the specified <see cref="Stream">stream</see>.
        /// </summary>
        /// <param name="stream">stream</param>
        public void WriteTo(Stream stream)
        {
            // Writes at the stream's current position and leaves the stream open and unrewound.
            stream.Write(Contents, 0, Contents.Length);
        }
    }
}
