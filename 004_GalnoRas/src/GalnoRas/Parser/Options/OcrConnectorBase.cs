using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the connector for optical character recognition (OCR).
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class OcrConnectorBase
    {
        /// <summary>
        /// Gets a value that indicates whether the text extraction is supported.
        /// Default implementation returns <b>true</b>.
        /// </summary>
        public virtual bool IsTextSupported => true;

        /// <summary>
        /// Gets a value that indicates whether the page text extraction is supported.
        /// Default implementation returns <b>true</b>.
        /// </summary>
        [Obsolete("OCR Connector doesn't support the page extraction.")]
        public virtual bool IsTextPageSupported => true;

        /// <summary>
        /// Gets a value that indicates whether the text area extraction is supported.
        /// Default implementation returns <b>true</b>.
        /// </summary>
        public virtual bool IsTextAreasSupported => true;

        /// <summary>
        /// Recognizes text from the specified image.
        /// </summary>
        /// <param name="imageStream">Image data stream.</param>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <param name="options">OCR options.</param>
        /// <returns>The recognized text.</returns>
        [System.Obsolete("OCR Connector doesn't support the page extraction. By default, pageIndex is ignored.")]
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Legacy")]
        public virtual string RecognizeText(Stream imageStream, int pageIndex, OcrOptions options) =>
            RecognizeText(imageStream, options);

        /// <summary>
        /// Recognizes text from the specified image.
        /// </summary>
        /// <param name="imageStream">Image data stream.</param>
        /// <param name="options">OCR options.</param>
        /// <returns>The recognized text.</returns>
        public virtual string RecognizeText(Stream imageStream, OcrOptions options) =>
            default(string);

        /// <summary>
        /// Recognizes text areas in the specified image.
        /// </summary>
        /// <param name="imageStream">Image data stream.</param>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <param name="pageSize">Pages size.</param>
        /// <param name="options">OCR options.</param>
        /// <returns>The list of recognized text areas.</returns>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Legacy")]
        public virtual IList<Data.PageTextArea> RecognizeTextAreas(Stream imageStream, int pageIndex, Data.Size pageSize, OcrOptions options) =>
            RecognizeTextAreas(imageStream, pageSize, options);

        /// <summary>
        /// Recognizes text areas in the specified image.
        /// </summary>
        /// <param name="imageStream">Image data stream.</param>
        /// <param name="pageSize">Pages size.</param>
        /// <param name="options">OCR options.</param>
        /// <returns>The list of recognized text areas.</returns>
        public virtual IList<Data.PageTextArea> RecognizeTextAreas(Stream imageStream, Data.Size pageSize, OcrOptions options) =>
            default(IList<Data.PageTextArea>);
    }
}
