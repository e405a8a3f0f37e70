using System.Collections.Generic;
using System.IO;
using Aspose.Cells;

namespace GalnoRas.Parser.Detectors.MediaType
{
    /// <summary>
    /// Represents a spreadsheets media type detector that detects documents by extension or content.
    /// </summary>
    public sealed class CellsMediaTypeDetector : MediaTypeDetector
    {
        #region Fields

        private static readonly Dictionary<string, string> MediaTypes = GetMediaTypes();
        private static readonly Dictionary<Aspose.Cells.LoadFormat, string> CellsMediaTypes = GetCellsMediaTypes();

        #endregion

        #region Methods

        /// <summary>
        /// Detects a media type of a stream by stream content.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns>
        /// Returns a media type of a stream or null if stream could not be detected.
        /// </returns>
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            FileFormatInfo info = GetFileInfo(stream);

            // Only an encrypted Xlsx is treated as protected; other encrypted formats go through
            // the normal format map.
            bool isEncryptedWorkbook = info.IsEncrypted && info.LoadFormat == Aspose.Cells.LoadFormat.Xlsx;
            // Either a password provider or a non-empty password is enough to try opening the
            // workbook.
            bool hasPasssword = loadOptions != null && (loadOptions.PasswordProvider != null || (!string.IsNullOrEmpty(loadOptions.Password)));
            if (isEncryptedWorkbook && hasPasssword)
            {
                AsposeWorkbook workbook = new AsposeWorkbook(stream, loadOptions, this);

                bool result = false;
                try
                {
                    // An unsupported format error only means no match; other exceptions still go
                    // to the caller.
                    result = workbook.Check(stream, loadOptions);
                }
                catch (UnsupportedDocumentFormatException)
                {
                    result = false;
                }
                finally
                {
                    if (workbook != null)
                    {
                        workbook.Dispose();
                    }
                }

                return result ? MediaType.XlsxMedia : null;
            }
            else
            {
                if (isEncryptedWorkbook)
                {
                    // With no way to get a password, an encrypted workbook is not claimed by this
                    // detector.
                    return null;
                }
                else
                {
                    return CellsMediaTypes.ContainsKey(info.LoadFormat) ? CellsMediaTypes[info.LoadFormat] : null;
                }
            }
        }

        /// <summary>
        /// Detects a media type of a specified extension.
        /// </summary>
        /// <param name="ext">The extension.</param>
        /// <returns>
        /// Returns a media type of a specified extension or null if extension could not be detected.
        /// </returns>
        protected override string DetectByExt(string ext)
        {
            // Lookup is by exact key, so the extension must be in the same case and form as the
            // MediaType constants.
            return MediaTypes.ContainsKey(ext) ? MediaTypes[ext] : null;
        }

        /// <summary>
        /// Checks if detectable media type.
        /// </summary>
        /// <param name="mediaType">The media type.</param>
        /// <returns>
        /// Returns True if type is processed by detector.
        /// </returns>
        protected override bool CheckMediaType(string mediaType)
        {
            // Only values of the content map are checked, so a type found only by extension counts
            // as not handled.
            return CellsMediaTypes.ContainsValue(mediaType);
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Gets the full set of supported media types.
        /// </summary>
        /// <returns>
        /// Returns the full set of supported media types.
        /// </returns>
        private static Dictionary<string, string> GetMediaTypes()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result[MediaType.CsvExt] = MediaType.CsvMedia;
            result[MediaType.XlsxExt] = MediaType.XlsxMedia;
            result[MediaType.OdsExt] = MediaType.OdsMedia;
            result[MediaType.XlsbExt] = MediaType.XlsbMedia;
            result[MediaType.XlsExt] = MediaType.XlsMedia;

            return result;
        }

        /// <summary>
        /// Gets the full set of supported media types.
        /// </summary>
        /// <returns>
        /// Returns the full set of supported media types.
        /// </returns>
        private static Dictionary<Aspose.Cells.LoadFormat, string> GetCellsMediaTypes()
        {
            Dictionary<Aspose.Cells.LoadFormat, string> result = new Dictionary<Aspose.Cells.LoadFormat, string>();
            result[Aspose.Cells.LoadFormat.Excel97To2003] = MediaType.XlsMedia;
            result[Aspose.Cells.LoadFormat.SpreadsheetML] = MediaType.NumbersMedia;
            result[Aspose.Cells.LoadFormat.Xlsx] = MediaType.XlsxMedia;
            result[Aspose.Cells.LoadFormat.Xlsb] = MediaType.XlsbMedia;
            result[Aspose.Cells.LoadFormat.Ods] = MediaType.OdsMedia;

            return result;
        }

        private static Aspose.Cells.FileFormatInfo GetFileInfo(Stream stream)
        {
            FileFormatInfo result;
            try
            {
                result = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (Aspose.Cells.CellsException ex)
            {
                // Aspose.Cells errors are turned into the library's own exception and keep only
                // the message.
                throw new GalnoRasParserException(ex.Message);
            }

            return result;
        }

        #endregion
    }
}
