/*
 * Fills a metadata collection for a spreadsheet stream: it takes the collection built by the base
 * extractor, opens a spreadsheet view over the same stream and copies that view's built-in
 * document properties into it. Text values are stored as read, the version is stored through
 * ToString, and dates and editing time go through InvariantFormatter so their text form does not
 * depend on the current culture.
 */
namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    using System;
    using System.IO;

    /// <summary>
    /// Extracts metadata from Documents (Excel documents)
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class CellsMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts metadata from a stream
        /// </summary>
        /// <param name="stream">The stream</param>
        /// <param name="loadOptions">Document load options (or null)</param>
        /// <returns>Document metadata</returns>
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // The base class result is the starting point, and the spreadsheet properties below
            // are written into that same collection.
            MetadataCollection metadataCollection = base.ExtractMetadataFromStream(stream, loadOptions);
            // The view is disposed before the method returns, so every property must be read
            // inside this block.
            using (CellsDocumentView documentView = new CellsDocumentView(stream, loadOptions, this))
            {
                metadataCollection[MetadataProperty.Title] = documentView.GetBuiltInProperties().Title;
                metadataCollection[MetadataProperty.Subject] = documentView.GetBuiltInProperties().Subject;
                metadataCollection[MetadataProperty.Keywords] = documentView.GetBuiltInProperties().Keywords;
                metadataCollection[MetadataProperty.Comments] = documentView.GetBuiltInProperties().Comments;
                metadataCollection[MetadataProperty.ContentStatus] = documentView.GetBuiltInProperties().ContentStatus;
                metadataCollection[MetadataProperty.Category] = documentView.GetBuiltInProperties().Category;
                metadataCollection[MetadataProperty.Company] = documentView.GetBuiltInProperties().Company;
                metadataCollection[MetadataProperty.Manager] = documentView.GetBuiltInProperties().Manager;
                metadataCollection[MetadataProperty.Author] = documentView.GetBuiltInProperties().Author;
                metadataCollection[MetadataProperty.LastSavedBy] = documentView.GetBuiltInProperties().LastSavedBy;
                metadataCollection[MetadataProperty.HyperlinkBase] = documentView.GetBuiltInProperties().HyperlinkBase;
                metadataCollection[MetadataProperty.NameOfApplication] = documentView.GetBuiltInProperties().NameOfApplication;
                // Version is not a string here, so it is stored through ToString.
                metadataCollection[MetadataProperty.Version] = documentView.GetBuiltInProperties().Version.ToString();
                metadataCollection[MetadataProperty.Template] = documentView.GetBuiltInProperties().Template;
                // Each date is normalised to UTC by ToUniversalDate before invariant formatting,
                // so the stored text is the same on machines in different time zones.
                metadataCollection[MetadataProperty.CreatedTime] = InvariantFormatter.ToInvariantString(ToUniversalDate(documentView.GetBuiltInProperties().CreatedTime));
                metadataCollection[MetadataProperty.LastSavedTime] = InvariantFormatter.ToInvariantString(ToUniversalDate(documentView.GetBuiltInProperties().LastSavedTime));
                metadataCollection[MetadataProperty.LastPrinted] = InvariantFormatter.ToInvariantString(ToUniversalDate(documentView.GetBuiltInProperties().LastPrinted));
                metadataCollection[MetadataProperty.Revision] = documentView.GetBuiltInProperties().Revision;
                // The cast to int drops any fractional part before formatting.
                metadataCollection[MetadataProperty.TotalEditingTime] = InvariantFormatter.ToInvariantString((int)documentView.GetBuiltInProperties().TotalEditingTime);
            }

            return metadataCollection;
        }

        /// <summary>
        /// DateTime.MinValue is returned unchanged so an unset date stays the minimum value; any
        /// other date goes through ToUniversalTime, which leaves a UTC value as it is and converts
        /// local or unspecified values using the machine's offset.
        /// </summary>
        private static DateTime ToUniversalDate(DateTime date)
        {
            return date == DateTime.MinValue ? date : date.ToUniversalTime();
        }
    }
}
