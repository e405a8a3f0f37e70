namespace GalnoRas.Metadata.Export
{
    using System;
    using System.Collections.Generic;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Exports the properties into selected format
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExportManager
    {
        /// <summary>
        /// Kept as passed, without a copy. Every exporter built by GetExporter receives this same
        /// sequence.
        /// </summary>
        private readonly IEnumerable<MetadataProperty> properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportManager"/> class.
        /// </summary>
        /// <param name="properties">The properties to export.</param>
        public ExportManager(IEnumerable<MetadataProperty> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// Exports to file based on path and format with options.
        /// </summary>
        /// <param name="filePath">Path of file to store the exported data.</param>
        /// <param name="format">Export format</param>
        /// <param name="exportOptions">The export options.</param>
        public void Export(string filePath, ExportFormat format, ExportOptions exportOptions)
        {
            // A new exporter is built for each call, so options and format apply only to this
            // export.
            this.GetExporter(format, exportOptions).Save(filePath);
        }

        /// <summary>
        /// Export to stream based on format with options.
        /// </summary>
        /// <param name="document">Stream to store exported data.</param>
        /// <param name="format">Export format</param>
        /// <param name="exportOptions">The export options.</param>
        public void Export(System.IO.Stream document, ExportFormat format, ExportOptions exportOptions)
        {
            this.GetExporter(format, exportOptions).Save(document);
        }

        /// <summary>
        /// Exports to file based on path and format.
        /// </summary>
        /// <param name="filePath">Path to store the exported data.</param>
        /// <param name="format">Format of exporting properties.</param>
        public void Export(string filePath, ExportFormat format)
        {
            // With no options given, the exporter is built with a null options argument.
            this.GetExporter(format, null).Save(filePath);
        }

        /// <summary>
        /// Export to stream based on format.
        /// </summary>
        /// <param name="document">Stream to store exported data.</param>
        /// <param name="format">Export format</param>
        public void Export(System.IO.Stream document, ExportFormat format)
        {
            // As with the file overload, a null options argument goes to the exporter.
            this.GetExporter(format, null).Save(document);
        }

        private MetadataWriterBase GetExporter(ExportFormat format, ExportOptions exportOptions)
        {
            switch (format)
            {
                case ExportFormat.Xls:
                    // The cast throws InvalidCastException if options of another export type are
                    // passed, while null casts without error. Xls and Xlsx share
                    // ExcelExportOptions and differ only in the Aspose.Cells save format.
                    return new ExcelMetadataExporter(this.properties, Aspose.Cells.SaveFormat.Excel97To2003, (ExcelExportOptions)exportOptions);
                case ExportFormat.Xlsx:
                    return new ExcelMetadataExporter(this.properties, Aspose.Cells.SaveFormat.Xlsx, (ExcelExportOptions)exportOptions);
                case ExportFormat.Xml:
                    // Each format has its own options type; mismatched options fail at the cast,
                    // not inside the exporter.
                    return new XmlMetadataExporter(this.properties, (XmlExportOptions)exportOptions);
                case ExportFormat.Csv:
                    return new CsvExporter(this.properties, (CsvExportOptions)exportOptions);
                case ExportFormat.Json:
                    return new MetadataJsonExporter(this.properties, (JsonExportOptions)exportOptions);
                default:
                    // Undefined enum values, such as an integer cast to ExportFormat, end here.
                    throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }
    }
}
