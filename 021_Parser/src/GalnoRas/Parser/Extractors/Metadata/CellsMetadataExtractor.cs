/*
 * Builds the metadata collection for spreadsheet documents. It starts from the base extractor's
 * result, opens the same stream with the same load options through WorkbookPassworded, and copies
 * the workbook's document properties into the collection. The three timestamps go through
 * convertTimeZeroToUTC before being formatted as strings, and the editing time is formatted from
 * an integer.
 */
using System;
using System.IO;
using GalnoRas.Parser.Common;
using GalnoRas.Parser.Licensing;
using Aspose.Cells;

namespace GalnoRas.Parser.Extractors.Metadata
{
	/// <summary>
	/// MS Excel metadata extractor.
	/// </summary>
    public sealed class CellsMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts the metadata from the document.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Load options passed to the document loader.</param>
        /// <returns>Extracted metadata.</returns>
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // Properties this method does not assign keep whatever the base extractor placed in
            // the collection.
            var metadata = base.ExtractMetadataFromStream(stream, loadOptions);
            // All reads of workbook.Workbook must stay inside this using block, because the
            // wrapper is disposed before the collection is returned.
            using (var workbook = new WorkbookPassworded(stream, loadOptions, this))
            {
                metadata[MetadataPropertyIdentifier.Title] = workbook.Workbook.Title;
                metadata[MetadataPropertyIdentifier.Subject] = workbook.Workbook.Subject;
                metadata[MetadataPropertyIdentifier.Keywords] = workbook.Workbook.Keywords;
                metadata[MetadataPropertyIdentifier.Comments] = workbook.Workbook.Comments;
                metadata[MetadataPropertyIdentifier.ContentStatus] = workbook.Workbook.ContentStatus;
                metadata[MetadataPropertyIdentifier.Category] = workbook.Workbook.Category;
                metadata[MetadataPropertyIdentifier.Company] = workbook.Workbook.Company;
                metadata[MetadataPropertyIdentifier.Manager] = workbook.Workbook.Manager;
                metadata[MetadataPropertyIdentifier.Author] = workbook.Workbook.Author;
                metadata[MetadataPropertyIdentifier.LastSavedBy] = workbook.Workbook.LastSavedBy;
                metadata[MetadataPropertyIdentifier.HyperlinkBase] = workbook.Workbook.HyperlinkBase;
                metadata[MetadataPropertyIdentifier.NameOfApplication] = workbook.Workbook.NameOfApplication;
                metadata[MetadataPropertyIdentifier.Version] = workbook.Workbook.Version.ToString();
                metadata[MetadataPropertyIdentifier.Template] = workbook.Workbook.Template;
                // Each timestamp is normalized to UTC first and only then formatted, so the stored
                // strings do not depend on the machine's time zone.
                metadata[MetadataPropertyIdentifier.CreatedTime] = Common.Utilities.StringTools.ConvertDateTimeToStr(convertTimeZeroToUTC(workbook.Workbook.CreatedTime));
                metadata[MetadataPropertyIdentifier.LastSavedTime] = Common.Utilities.StringTools.ConvertDateTimeToStr(convertTimeZeroToUTC(workbook.Workbook.LastSavedTime));
                metadata[MetadataPropertyIdentifier.LastPrinted] = Common.Utilities.StringTools.ConvertDateTimeToStr(convertTimeZeroToUTC(workbook.Workbook.LastPrinted));
                metadata[MetadataPropertyIdentifier.Revision] = workbook.Workbook.Revision;
                // The cast to int selects the integer overload of ConvertDateTimeToStr rather than
                // the DateTime one used for the timestamps above.
                metadata[MetadataPropertyIdentifier.TotalEditingTime] = Common.Utilities.StringTools.ConvertDateTimeToStr((int)workbook.Workbook.TotalEditingTime);
            }
            return metadata;
        }

        /// <summary>
        /// Treats DateTime.MinValue as an unset date and returns it untouched rather than shifting
        /// it by a local offset. Any other value goes through ToUniversalTime; for example, 10:00
        /// local time at UTC+2 becomes 08:00 UTC.
        /// </summary>
        private static DateTime convertTimeZeroToUTC(DateTime dt)
        {
            if (dt == DateTime.MinValue)
                return dt;

            return dt.ToUniversalTime();
        }
    }
}
