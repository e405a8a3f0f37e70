/*
 * Image load options that add an OCR flag and connector on top of the base image options.
 * SetOcrConnector is the only public way to change them: it stores a non-null connector and turns
 * the flag on. Internal callers read both back through GetOcrEnabled and GetOcrConnector. The
 * equality components are the format, the inherited DefaultFont and the OCR flag; the connector
 * itself is left out.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Integration.Ocr;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents Image load options
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ImageLoadOptions : BaseImageLoadOptions
    {
        /// <summary>
        /// Gets or sets the source document <see cref="ImageFileType"/> format.
        /// </summary>
        public new ImageFileType Format
        {
            get { return base.Format; }
            set { base.Format = value; }
        }

        private bool _isOcrEnabled;
        private IOcrConnector _ocrConnector;

        internal bool GetOcrEnabled()
        {
            return _isOcrEnabled;
        }

        private void Set_IsOcrEnabled(bool value)
        {
            _isOcrEnabled = value;
        }

        internal IOcrConnector GetOcrConnector()
        {
            return _ocrConnector;
        }

        private void Set_OcrConnector(IOcrConnector value)
        {
            _ocrConnector = value;
        }

        /// <summary>
        /// Sets IOcrConnector.
        /// </summary>
        [Obsolete("The method is obsolete from v24.9. Will be removed in v24.12. Use 'RasterImageLoadOptions' class instead.")]
        public void SetOcrConnector(IOcrConnector ocrConnector)
        {
            // A null connector is ignored, so the earlier connector and flag stay as they were and
            // OCR cannot be switched off through this call.
            if (ocrConnector == null)
            {
                return;
            }

            Set_OcrConnector(ocrConnector);
            Set_IsOcrEnabled(true);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return DefaultFont;
            yield return GetOcrEnabled();
        }
    }
}
