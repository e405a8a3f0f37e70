namespace GalnoRas.Editor.HtmlCss.Resources.Images.Vector
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using SelneNo;
    using SelneNo.FileFormats.Wmf;
    using SelneNo.ImageOptions;
    using GalnoRas.Editor.HtmlCss.Core.Exceptions;

    /// <summary>
    /// WMF image resource implementation
    /// </summary>
    [ComVisible(false)]
    public sealed class WmfImage : MetaImageBase
    {
        /// <summary>
        /// Owned by this instance and released in Dispose. Save, SaveToPng and SaveToSvg all render
        /// from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SelneNo.FileFormats.Wmf.WmfImage _wmfImage;

        /// <summary>
        /// Determines whether the specified stream can be converted to WMF image or not
        /// </summary>
        /// <param name="binaryContent">Stream which should be checked</param>
        /// <returns>True if this stream is valid binary content of WMF image and can be converted to WMF image</returns>
        public static Boolean IsValid(Stream binaryContent)
        {
            return IsValidWmf(binaryContent);
        }

        /// <summary>
        /// Determines whether the specified string in base 64 convertible to WMF image or not
        /// </summary>
        /// <param name="contentInBase64">String in base 64 which should be checked</param>
        /// <returns>True if this string in base64 is valid textual content of WMF image and can be converted to WMF image</returns>
        public static Boolean IsValid(String contentInBase64)
        {
            return IsValidWmf(contentInBase64);
        }

        // type is constant, moreover - there's not performance reasons to return always new object with same value
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ImageType _type = ImageType.Wmf;

        /// <summary>
        /// Gets type of the image, which is always <see cref="ImageType.Wmf"/>
        /// </summary>
        /// <value>Type of the image</value>
        public override ImageType Type { get { return _type; } }

        /// <summary>
        /// Input content of the image as stream of bytes
        /// </summary>
        /// <value>Input content of the image as stream of bytes</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        /// <exception cref="InvalidOperationException">
        /// Internal error - Byte content of the WMF image cannot be NULL before the WmfImage instance is disposed</exception>
        public override Stream ByteContent
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("WmfImage");
                if (_binaryContent == null)
                {
                    throw new InvalidOperationException("Internal error - Byte content of the WMF image cannot be " +
                        "NULL before the WmfImage instance is disposed");
                }

                // Every read rewinds the shared stream to its origin, so a caller that reads it to
                // the end leaves the next caller unaffected. The same stream object is returned
                // each time, and it is disposed with this image.
                _binaryContent.Position = _streamOrigPosition;
                return _binaryContent;
            }
        }

        /// <summary>
        /// Textual content of the WMF image (there should be markup in XML, JSON or other similar markup format)
        /// </summary>
        /// <value>
        /// Textual content of the WMF image (there should be markup in XML, JSON or other similar markup format).
        /// Returns NULL, if the image does not contain any text.
        /// </value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public override String TextContent
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("WmfImage");
                // The Base64 text is computed once and cached until Dispose.
                if (_textContent != null) return _textContent;

                _binaryContent.Position = _streamOrigPosition;
                _textContent = DataUriHelper.EncodeToBase64(_binaryContent, true);
                // Restoring the position afterwards keeps ByteContent and later reads starting at
                // the origin.
                _binaryContent.Position = _streamOrigPosition;

                return _textContent;
            }
        }

        /// <summary>
        /// Saves this image resource to specified location.
        /// </summary>
        /// <param name="fullPathToFile">Full path where this resource should be saved. Example: @"C:\folder1\folder2\" + <see cref="ResourceBase.FilenameWithExtension"/></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException">Invalid file path</exception>
        /// <exception cref="UnauthorizedAccessException">You don't have permission to write into path</exception>
        /// <exception cref="IOException">Disk is full, file locked and so on</exception>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public override void Save(String fullPathToFile)
        {
            // The path is validated before the disposed check, so an invalid path throws
            // ArgumentException even on a disposed image.
            if (fullPathToFile.IsValidFilePath() == false)
                throw new ArgumentException("File path is invalid", "fullPathToFile");
            if (_isDisposed) throw new ObjectDisposedException("WmfImage");

            _wmfImage.Save(fullPathToFile, true);
        }

        /// <summary>
        /// Saves image
        /// </summary>
        /// <param name="outputPngContent"></param>
        /// <exception cref="ArgumentNullException">Argument is null</exception>
        /// <exception cref="ArgumentException">Stream should be writable</exception>
        public override void SaveToPng(Stream outputPngContent)
        {
            // The disposed check comes first, so a disposed image throws ObjectDisposedException
            // even when the stream argument is null or read-only.
            if (_isDisposed) throw new ObjectDisposedException("WmfImage");

            // Validating input argument
            if (outputPngContent == null) throw new ArgumentNullException("outputPngContent");
            if (outputPngContent.CanWrite == false)
                throw new ArgumentException("Output stream should be writable", "outputPngContent");

            // The page takes the image's own width and height. Background and borders are set only
            // for PNG output, not in SaveToSvg.
            var rasterizationOptions = new WmfRasterizationOptions
            {
                BackgroundColor = Color.WhiteSmoke,
                PageWidth = _wmfImage.Width,
                PageHeight = _wmfImage.Height,
                BorderX = 5f,
                BorderY = 10f,
                RenderMode = WmfRenderMode.Auto
            };

            var pngOptions = new PngOptions { VectorRasterizationOptions = rasterizationOptions };
            _wmfImage.Save(outputPngContent, pngOptions);
        }

		/// <summary>
        /// Saves image as SVG
        /// </summary>
        /// <param name="outputSvgContent">Output stream for saving image as SVG.</param>
        public override void SaveToSvg(Stream outputSvgContent)
        {
            if (_isDisposed) throw new ObjectDisposedException("WmfImage");

            // Validating input argument
            if (outputSvgContent == null) throw new ArgumentNullException("outputSvgContent");
            if (outputSvgContent.CanWrite == false)
                throw new ArgumentException("Output stream should be writable", "outputSvgContent");

            // Unlike SaveToPng, only the page size is set here. Background colour, borders and
            // render mode stay at the library defaults.
            var rasterizationOptions = new WmfRasterizationOptions
            {
                PageWidth = _wmfImage.Width,
                PageHeight = _wmfImage.Height
            };

            var svgOptions = new SvgOptions { VectorRasterizationOptions = rasterizationOptions };
            _wmfImage.Save(outputSvgContent, svgOptions);
        }

        /// <summary>
        /// "Unloads" the image and releases memory (if possible)
        /// </summary>
        public override void Dispose()
        {
            // Repeated calls do nothing, so Disposed is raised only once.
            if (_isDisposed) return;

            _textContent = null;

            // Disposing WMF image
            if (_wmfImage != null)
            {
                // Nulling the fields after disposal lets the image and stream be collected even
                // while this instance is still referenced.
                _wmfImage.Dispose();
                _wmfImage = null;
            }

            // Disposing underlying binary content
            if (_binaryContent != null)
            {
                // Disposing the image also disposes the stream that ByteContent returned, so
                // readers of that stream must finish before Dispose.
                _binaryContent.Dispose();
                _binaryContent = null;
            }

            _isDisposed = true;

            // Raised last, after IsDisposed is true, so handlers cannot reach live content.
            FireDisposedEvent();
        }
    }
}
