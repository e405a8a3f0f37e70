/*
 * Maps spreadsheet streams and extensions to media types using the format that Aspose.Cells
 * reports. DetectByContent gets that format through LoadFormatInfo. For an encrypted XLSX it tries
 * a load with the caller's password before answering; for anything else it looks the format up in
 * mediaTypesMap. DetectByExt and CheckMediaType read the two static maps, which are built once
 * when the class is first used.
 */
using Aspose.Cells;
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class CellsMediaTypeDetector : MediaTypeDetector
    {
        /// <summary>
        /// Keys are upper-case extensions with the leading period, because the base Detect(string)
        /// passes Path.GetExtension upper-cased and the default string comparer is case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, string> extsMap = CreateExtsMap();

        /// <summary>
        /// Its values are also the set that CheckMediaType accepts, so SpreadsheetML counts as
        /// supported even though no extension maps to it.
        /// </summary>
        private static readonly Dictionary<LoadFormat, string> mediaTypesMap = CreateMediaTypesMap();

        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            FileFormatInfo formatInfo = LoadFormatInfo(stream);

            // An encrypted XLSX is accepted only when a load with the given password succeeds;
            // encrypted files of other formats skip this branch and go straight to the map lookup.
            if (formatInfo.IsEncrypted && formatInfo.LoadFormat == LoadFormat.Xlsx)
            {
                // A password counts as given when a PasswordProvider is set or Password is
                // non-empty; null loadOptions means none, which gives null.
                bool hasPassword = loadOptions != null && (loadOptions.PasswordProvider != null || !string.IsNullOrEmpty(loadOptions.Password));
                if (hasPassword)
                {
                    using (PreCheckedSolvoRixellsDocument preCheckedDocument = new PreCheckedSolvoRixellsDocument(stream, loadOptions, this))
                    {
                        bool success = false;
                        try
                        {
                            // A false return and UnsupportedDocumentFormatException both end in
                            // null; any other exception from the load reaches the caller.
                            success = preCheckedDocument.Load(stream, loadOptions);
                        }
                        catch (UnsupportedDocumentFormatException)
                        {
                            success = false;
                        }

                        if (!success)
                        {
                            return null;
                        }
                        return MediaTypeNames.Spreadsheet.XLSX;
                    }
                }
                else
                {
                    return null;
                }
            }

            // Any LoadFormat not listed in mediaTypesMap gives null, which inside
            // CompositeMediaTypeDetector lets later detectors try the stream.
            return mediaTypesMap.TryGetValue(formatInfo.LoadFormat, out string mediaType) ? mediaType : null;
        }

        protected override string DetectByExt(string ext)
        {
            return extsMap.TryGetValue(ext, out string mediaType) ? mediaType : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaTypesMap.ContainsValue(mediaType);
        }

        private static Dictionary<string, string> CreateExtsMap()
        {
            return new Dictionary<string, string>
            {
                { ".XLS", MediaTypeNames.Spreadsheet.XLS },
                { ".XLSX", MediaTypeNames.Spreadsheet.XLSX },
                { ".XLSB", MediaTypeNames.Spreadsheet.XLSB },
                { ".ODS", MediaTypeNames.Spreadsheet.ODS },
                { ".OTS", MediaTypeNames.Spreadsheet.ODS },
                { ".XLSM", MediaTypeNames.Spreadsheet.XLSX },
                { ".XLTX", MediaTypeNames.Spreadsheet.XLSX },
                { ".XLT", MediaTypeNames.Spreadsheet.XLS },
                { ".XLA", MediaTypeNames.Spreadsheet.XLS },
                { ".XLTM", MediaTypeNames.Spreadsheet.XLSX },
                { ".XLAM", MediaTypeNames.Spreadsheet.XLSX }
            };
        }

        private static Dictionary<LoadFormat, string> CreateMediaTypesMap()
        {
            return new Dictionary<LoadFormat, string>
            {
                { LoadFormat.Excel97To2003, MediaTypeNames.Spreadsheet.XLS },
                { LoadFormat.SpreadsheetML, MediaTypeNames.Spreadsheet.SpreadsheetML },
                { LoadFormat.Xlsx, MediaTypeNames.Spreadsheet.XLSX },
                { LoadFormat.Xlsb, MediaTypeNames.Spreadsheet.XLSB },
                { LoadFormat.Ods, MediaTypeNames.Spreadsheet.ODS }
            };
        }

        private static FileFormatInfo LoadFormatInfo(Stream stream)
        {
            FileFormatInfo formatInfo;
            try
            {
                formatInfo = FileFormatUtil.DetectFileFormat(stream);
            }
            catch (CellsException e)
            {
                // Aspose.Cells errors are rethrown as GalnoRasParserException with only the
                // message kept, so callers handle a single exception type.
                throw new GalnoRasParserException(e.Message);
            }
            return formatInfo;
        }
    }
}
