/*
 * Holds the output format chosen for a spreadsheet save, and provides static helpers that turn a
 * loaded document's format plus optional save options into an Aspose.Cells SaveFormat and then
 * into a file extension. ResolveSaveFormat first asks ToSaveFormat for a baseline taken from the
 * load options' resource context. It then replaces that baseline only when the save options are a
 * SpreadsheetSaveOptions whose FileFormat has a matching case other than Default. ToFileExtension
 * turns the resulting format into a lowercase extension. Each constructor runs InitializeDefaults
 * before applying any format it was given.
 */
using System;

namespace GalnoRas.Signature.Options
{
    #region .. Using ..

    #endregion

    /// <summary>
    ///     Spreadsheet save options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SpreadsheetSaveOptions : SaveOptions
    {
        /// <summary>
        /// Starts as Default through InitializeDefaults, which tells ResolveSaveFormat to keep the
        /// input document's own format.
        /// </summary>
        private GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat fileFormat;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SpreadsheetSaveOptions" /> class.
        /// </summary>
        public SpreadsheetSaveOptions()
        {
            // Leaves Password empty and FileFormat at Default, so saving keeps the format the
            // document was loaded in.
            InitializeDefaults();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SpreadsheetSaveOptions" /> class.
        /// </summary>
        public SpreadsheetSaveOptions(GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat fileFormat)
        {
            // Defaults must run first; calling InitializeDefaults after the assignment would reset
            // FileFormat back to Default.
            InitializeDefaults();
            FileFormat = fileFormat;
        }

        
        /// <summary>
        ///     Initializes a new instance of the <see cref="SpreadsheetSaveOptions" /> class.
        /// </summary>
        public SpreadsheetSaveOptions(GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat fileFormat, bool overwriteExistingFile)
            : base(overwriteExistingFile)
        {
            // The base constructor finishes before this body runs, so InitializeDefaults still
            // resets Password and FileFormat here, and the requested format is applied last.
            InitializeDefaults();
            FileFormat = fileFormat;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets Save format property.
        /// </summary>
        public GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }

        /// <summary>
        /// Sets Password to an empty string and FileFormat to Default; each constructor calls it
        /// before any other assignment.
        /// </summary>
        internal void InitializeDefaults()
        {
            Password = string.Empty;
            FileFormat = GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Default;
        }

        /// <summary>
        /// Maps the loaded document's format to the closest spreadsheet save format. Xls and Xlt
        /// both become Excel97To2003, Ots and Ods both become ODS, and any format without a case
        /// falls to Xlsx, so Auto is never returned.
        /// </summary>
        internal static Aspose.Cells.SaveFormat ToSaveFormat(LoadOptions loadOptions)
        {
            Aspose.Cells.SaveFormat saveFormat = Aspose.Cells.SaveFormat.Auto;
            
            // Every branch, including default, assigns saveFormat, so the Auto initializer is
            // always replaced.
            switch (loadOptions.GetResourceContext())
            {
                case DocumentFormat2.Csv:
                    saveFormat = Aspose.Cells.SaveFormat.CSV;
                    break;
                case DocumentFormat2.Xls:
                case DocumentFormat2.Xlt:
                    saveFormat = Aspose.Cells.SaveFormat.Excel97To2003;
                    break;
                case DocumentFormat2.Xlsx:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsx;
                    break;
                case DocumentFormat2.Xlsm:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsm;
                    break;
                case DocumentFormat2.Xlsb:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsb;
                    break;
                case DocumentFormat2.Xltx:
                    saveFormat = Aspose.Cells.SaveFormat.Xltx;
                    break;
                case DocumentFormat2.Xltm:
                    saveFormat = Aspose.Cells.SaveFormat.Xltm;
                    break;
                case DocumentFormat2.Ots:
                case DocumentFormat2.Ods:
                    saveFormat = Aspose.Cells.SaveFormat.ODS;
                    break;
                default:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsx;
                    break;
            }

            return saveFormat;
        }

        /// <summary>
        /// For example, an Xlsm input with SpreadsheetSaveOptions(Pdf) gives Pdf, and the same
        /// input with FileFormat Default gives Xlsm. With save options of another type, the as cast
        /// yields null, no case matches, and Xlsm is kept.
        /// </summary>
        internal static Aspose.Cells.SaveFormat ResolveSaveFormat(LoadOptions loadOptions, SaveOptions saveOptions)
        {
            var saveFormat = ToSaveFormat(loadOptions);

            var spreadsheetSaveOptions = saveOptions as SpreadsheetSaveOptions;

            // The null-conditional makes the switch value nullable: null, Default and any value
            // without a case all fall through and leave the baseline from ToSaveFormat unchanged.
            switch (spreadsheetSaveOptions?.FileFormat)
            {
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Default:
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.CSV:
                    saveFormat = Aspose.Cells.SaveFormat.CSV;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Excel97To2003:
                    saveFormat = Aspose.Cells.SaveFormat.Excel97To2003;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xlsx:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsx;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xlsm:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsm;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xltx:
                    saveFormat = Aspose.Cells.SaveFormat.Xltx;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xltm:
                    saveFormat = Aspose.Cells.SaveFormat.Xltm;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xlam:
                    saveFormat = Aspose.Cells.SaveFormat.Xlam;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Pdf:
                    saveFormat = Aspose.Cells.SaveFormat.Pdf;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.ODS:
                    saveFormat = Aspose.Cells.SaveFormat.ODS;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Dif:
                    saveFormat = Aspose.Cells.SaveFormat.Dif;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Xlsb:
                    saveFormat = Aspose.Cells.SaveFormat.Xlsb;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.XPS:
                    saveFormat = Aspose.Cells.SaveFormat.XPS;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.TIFF:
                    saveFormat = Aspose.Cells.SaveFormat.TIFF;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Emf:
                    saveFormat = Aspose.Cells.SaveFormat.Emf;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Jpg:
                    saveFormat = Aspose.Cells.SaveFormat.Jpg;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.Png:
                    saveFormat = Aspose.Cells.SaveFormat.Png;
                    break;
                case GalnoRas.Signature.Domain.SpreadsheetSaveFileFormat.SVG:
                    saveFormat = Aspose.Cells.SaveFormat.SVG;
                    break;
            }
            return saveFormat;
        }

        /// <summary>
        /// The explicit cases cover formats whose enum names differ from their usual extension. For
        /// example, Auto gives "xlsx", TabDelimited gives "csv", and both Excel97To2003 and Unknown
        /// give "xls".
        /// </summary>
        internal static string ToFileExtension(Aspose.Cells.SaveFormat saveFormat)
        {
            string extension;
            switch (saveFormat)
            {
                case Aspose.Cells.SaveFormat.Auto:
                    extension = "xlsx";
                    break;
                case Aspose.Cells.SaveFormat.TabDelimited:
                    extension = "csv";
                    break;
                case Aspose.Cells.SaveFormat.Html:
                    extension = "html";
                    break;
                case Aspose.Cells.SaveFormat.SpreadsheetML:
                    extension = "xml";
                    break;
                case Aspose.Cells.SaveFormat.MHtml:
                    extension = "mht";
                    break;
                case Aspose.Cells.SaveFormat.ODS:
                    extension = "ods";
                    break;
                case Aspose.Cells.SaveFormat.Excel97To2003:
                case Aspose.Cells.SaveFormat.Unknown:
                    extension = "xls";
                    break;
                default:
                    // Every other format uses its enum name as the extension, so Xlsb gives "xlsb"
                    // and Pdf gives "pdf" once the result is lowercased.
                    extension = saveFormat.ToString();
                    break;
            }
            // Lowercasing is needed for upper-case enum names reached through the default branch,
            // such as CSV, XPS, SVG and TIFF, which become "csv", "xps", "svg" and "tiff".
            return extension.ToLower();
        }

        #endregion
    }
}
