namespace GalnoRas.Editor.HtmlCss.Resources.Images.Vector
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    using SelneNo.FileFormats.Emf;
    using SelneNo.ImageOptions;

    /// <summary>
    /// Class represents EMF (Enhanced Metafile) image
    /// </summary>
    [ComVisible(false)]
    public sealed class EmfImage : MetaImageBase
    {
        /// <summary>
        /// Determines whether specified image content is valid for this <see cref="EmfImage"/> resource
        /// </summary>
        /// <param name="binaryContent">Stream with binary content of the image</param>
        /// <returns><c>True</c> if specified image content is valid for this image resource, otherwise false</returns>
        public static bool IsValid(Stream binaryContent)
        {
            return IsValidEmf(binaryContent);
        }

        /// <summary>
        /// Determines whether specified Base64-string of the image is valid for this <see cref="EmfImage"/> resource
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded image content</param>
        /// <returns><c>True</c> if specified image content is valid for this image resource, otherwise false</returns>
        public static bool IsValid(string contentInBase64)
        {
            // The base64 form throws ArgumentException on null, empty or blank input rather than
            // returning false.
            return IsValidEmf(contentInBase64);
        }

        /// <summary>
        /// Gets the type of the vector image. Typically, represents vector image's file format.
        /// </summary>
        public override ImageType Type => EmfImage.type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SelneNo.FileFormats.Emf.EmfImage emfImage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ImageType type = ImageType.Emf;

        /// <summary>
        /// Gets a <see cref="T:System.IO.Stream"/> which points to internal byte content of the image.
        /// </summary>
        /// <remarks>Position to the start of actual data in stream is already set by the implementation.
        /// Client is able to start reading from the stream using <see cref="M:System.IO.Stream.Read(System.Byte[],System.Int32,System.Int32)"/> method immediately.</remarks>
        public override Stream ByteContent
        {
            get
            {
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("EmfImage");
                }

                if (this._binaryContent == null)
                {
                    throw new InvalidOperationException("Internal error - Byte content of the EMF image cannot be NULL before the " + "EmfImage instance is disposed");
                }

                // Rewound on every get, so each reader starts at the image's first byte even if an
                // earlier reader left the stream at its end.
                this._binaryContent.Position = this._streamOrigPosition;
                return this._binaryContent;
            }
        }

        /// <summary>
        /// Gets a <see cref="T:System.String"/> with text content of the image where it is possible.
        /// The most of image formats are binary so the property does not make any sense (e.g. TIFF, PNG, JPEG etc.)
        /// but vector image formats are based on XML or similar plain-text formats.
        /// </summary>
        /// <remarks>Since text content in a .NET string can hold only characters from 1-byte and 2-byte UTF character intervals
        /// this property holds 1-byte characters only. In the case text content of the vector image is not made of
        /// 1-byte characters only, the property returns <c>NULL</c>. This restriction may be lifted in case of a need.</remarks>
        public override string TextContent
        {
            get
            {
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("EmfImage");
                }

                // Cached after the first call. Dispose clears it.
                if (this._textContent != null)
                {
                    return this._textContent;
                }

                // Rewind before encoding and again after, so the next ByteContent or TextContent
                // reader still finds the data at its origin.
                this._binaryContent.Position = this._streamOrigPosition;
                // This is base64 of the metafile bytes, not readable text.
                this._textContent = DataUriHelper.EncodeToBase64(this._binaryContent, true);
                this._binaryContent.Position = this._streamOrigPosition;
                return this._textContent;
            }
        }

        /// <summary>
        /// Saves this image into external file in its native format.
        /// </summary>
        /// <param name="fullPathToFile">Valid full path to file in the file system</param>
        /// <exception cref="ArgumentException">File-path is incorrect</exception>
        public override void Save(string fullPathToFile)
        {
            // The path is checked before the disposed state, so an invalid path gives
            // ArgumentException even on a disposed instance.
            if (!PathValidator2.IsValidFilePath(fullPathToFile))
            {
                throw new ArgumentException("File path is invalid", "fullPathToFile");
            }

            if (this._isDisposed)
            {
                throw new ObjectDisposedException("EmfImage");
            }

            this.emfImage.Save(fullPathToFile, true);
        }

        /// <summary>
        /// Converts vector image to PNG (Portable Network Graphics) format
        /// </summary>
        /// <param name="outputPngContent">Stream where to write PNG content</param>
        public override void SaveToPng(Stream outputPngContent)
        {
            if (this._isDisposed)
            {
                throw new ObjectDisposedException("EmfImage");
            }

            if (outputPngContent == null)
            {
                throw new ArgumentNullException("outputPngContent");
            }

            if (outputPngContent.CanWrite == false)
            {
                throw new ArgumentException("Output stream should be writable", "outputPngContent");
            }

            // The page size is the image's own width and height, so the PNG keeps the metafile's
            // dimensions. Only the PNG path sets a WhiteSmoke background.
            EmfRasterizationOptions rastOptions = new EmfRasterizationOptions();
            rastOptions.BackgroundColor = SelneNo.Color.WhiteSmoke;
            rastOptions.PageWidth = this.emfImage.Width;
            rastOptions.PageHeight = this.emfImage.Height;
            PngOptions saveOptions = new PngOptions();
            saveOptions.VectorRasterizationOptions = rastOptions;
            this.emfImage.Save(outputPngContent, saveOptions);
        }

        /// <summary>
        /// Converts vector image to SVG (Scalable Vector Graphics) format
        /// </summary>
        /// <param name="outputSvgContent">Stream where the to write SVG content</param>
        public override void SaveToSvg(Stream outputSvgContent)
        {
            if (this._isDisposed)
            {
                throw new ObjectDisposedException("EmfImage");
            }

            if (outputSvgContent == null)
            {
                throw new ArgumentNullException("outputSvgContent");
            }

            if (outputSvgContent.CanWrite == false)
            {
                throw new ArgumentException("Output stream should be writable", "outputSvgContent");
            }

            // Same page size as the PNG path, but no background color is set for SVG output.
            EmfRasterizationOptions rastOptions = new EmfRasterizationOptions();
            rastOptions.PageWidth = this.emfImage.Width;
            rastOptions.PageHeight = this.emfImage.Height;
            SvgOptions saveOptions = new SvgOptions();
            saveOptions.VectorRasterizationOptions = rastOptions;
            this.emfImage.Save(outputSvgContent, saveOptions);
        }

        /// <summary>
        /// Frees all the streams and buffers that this object holds as internal data
        /// </summary>
        public override void Dispose()
        {
            // Repeated calls return here, so the Disposed event fires only once.
            if (this._isDisposed)
            {
                return;
            }

            this._textContent = null;
            // Each field is set to null after disposal, so later members find null rather than a
            // disposed object.
            if (this.emfImage != null)
            {
                this.emfImage.Dispose();
                this.emfImage = null;
            }

            if (this._binaryContent != null)
            {
                this._binaryContent.Dispose();
                this._binaryContent = null;
            }

            // The flag is set before the event, so handlers already see the instance as disposed.
            this._isDisposed = true;
            this.FireDisposedEvent();
        }
    }
}
