/*
 * Carries a target Words file format on top of the shared save options and resolves the output
 * save format and file extension for a Words document. GetDefaultSaveFormat derives a format from
 * the source format in LoadOptions. ResolveSaveFormat then lets a WordsSaveOptions override it
 * through ApplyFileFormat, and ResolveFileExtension turns the result into a lowercase extension
 * via GetFormatExtension. Every constructor runs InitializeDefaults after the base constructor, so
 * Password and FileFormat start from the same values whichever constructor is used.
 */
using System;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The save options for words documents
    /// </summary>
    public class WordsSaveOptions : SaveOptions
    {
        /// <summary>
        /// Requested output format. Values with no case in ApplyFileFormat keep the format derived
        /// from the source document.
        /// </summary>
        private WordsSaveFileFormat _fileFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSaveOptions" /> class.
        /// </summary>
        public WordsSaveOptions()
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType"><see cref="OutputType"/> value</param>
        public WordsSaveOptions(OutputType outputType)
            : base(outputType)
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType"><see cref="OutputType"/> value</param>
        /// <param name="overwriteExistingFile">Overwrite existing file</param>
        public WordsSaveOptions(OutputType outputType, bool overwriteExistingFile)
            : base(outputType, overwriteExistingFile)
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Gets or sets the result file format.
        /// </summary>
        public WordsSaveFileFormat FileFormat
        {
            get { return _fileFormat; }
            set { _fileFormat = value; }
        }

        internal void InitializeDefaults()
        {
            // Password becomes an empty string rather than null and overrides whatever the base
            // constructor set.
            Password = string.Empty;
            FileFormat = WordsSaveFileFormat.Default;
        }

        internal static string GetFormatExtension(ZenbeMex.SaveFormat format)
        {
            // Most formats just use their enum name, lowercased at the end. For example,
            // SaveFormat.Docx gives docx and SaveFormat.Pdf gives pdf.
            string result = format.ToString();
            switch (format)
            {
                // The three Flat OPC variants share one fixed extension string, as do the three
                // XAML variants below.
                case ZenbeMex.SaveFormat.FlatOpcMacroEnabled:
                case ZenbeMex.SaveFormat.FlatOpcTemplate:
                case ZenbeMex.SaveFormat.FlatOpcTemplateMacroEnabled:
                    result = StringDecryptor.GetString(-2029199463);
                    break;

                case ZenbeMex.SaveFormat.WordML:
                    result = StringDecryptor.GetString(-2029192397);
                    break;

                case ZenbeMex.SaveFormat.XamlFixed:
                case ZenbeMex.SaveFormat.XamlFlow:
                case ZenbeMex.SaveFormat.XamlFlowPack:
                    result = StringDecryptor.GetString(-2029199470);
                    break;

                case ZenbeMex.SaveFormat.HtmlFixed:
                    result = StringDecryptor.GetString(-2029192353);
                    break;

                case ZenbeMex.SaveFormat.OpenXps:
                    result = StringDecryptor.GetString(-2029192380);
                    break;
            }

            // Lowercasing applies to the fixed strings as well, so every returned extension is
            // lowercase.
            return result.ToLower();
        }

        internal static ZenbeMex.SaveFormat GetDefaultSaveFormat(LoadOptions options, bool saveAsDocx)
        {
            // Only the source format drives the result, and saveAsDocx changes it only for Doc and
            // Rtf sources.
            global::FileFormat format = options.GetSourceFormat();

            ZenbeMex.SaveFormat result;

            switch (format)
            {
                case global::FileFormat.Doc:
                    // A Doc source with saveAsDocx true gives Docx, and with false it keeps Doc.
                    // The Rtf case below follows the same rule.
                    result = saveAsDocx
                                     ? ZenbeMex.SaveFormat.Docx
                                     : ZenbeMex.SaveFormat.Doc;
                    break;

                case global::FileFormat.Docm:
                    result = ZenbeMex.SaveFormat.Docm;
                    break;

                case global::FileFormat.Dotm:
                    result = ZenbeMex.SaveFormat.Dotm;
                    break;

                case global::FileFormat.Dotx:
                    result = ZenbeMex.SaveFormat.Dotx;
                    break;

                case global::FileFormat.Rtf:
                    result = saveAsDocx
                                     ? ZenbeMex.SaveFormat.Docx
                                     : ZenbeMex.SaveFormat.Rtf;
                    break;

                case global::FileFormat.Odt:
                    result = ZenbeMex.SaveFormat.Odt;
                    break;

                case global::FileFormat.Ott:
                    result = ZenbeMex.SaveFormat.Ott;
                    break;

                // Any source format not listed above, including Docx itself, is saved as Docx.
                default:
                    result = ZenbeMex.SaveFormat.Docx;
                    break;
            }

            return result;
        }

        internal static ZenbeMex.SaveFormat ResolveSaveFormat(LoadOptions options, SaveOptions saveOptions, bool saveAsDocx)
        {
            ZenbeMex.SaveFormat result = GetDefaultSaveFormat(options, saveAsDocx);
            // A null or non-Words SaveOptions fails this test, so the source-derived format
            // stands. For example, an Rtf source with saveAsDocx false and FileFormat Pdf ends as
            // Pdf.
            if (saveOptions is WordsSaveOptions)
            {
                WordsSaveOptions cfg = (WordsSaveOptions)saveOptions;

                result = cfg.ApplyFileFormat(result);
            }

            return result;
        }

        internal ZenbeMex.SaveFormat ApplyFileFormat(ZenbeMex.SaveFormat format)
        {
            ZenbeMex.SaveFormat result;
            // Each named FileFormat maps to the SaveFormat of the same name and ignores the
            // incoming format.
            switch (FileFormat)
            {
                case WordsSaveFileFormat.Doc:
                    result = ZenbeMex.SaveFormat.Doc;
                    break;

                case WordsSaveFileFormat.Dot:
                    result = ZenbeMex.SaveFormat.Dot;
                    break;

                case WordsSaveFileFormat.Docx:
                    result = ZenbeMex.SaveFormat.Docx;
                    break;

                case WordsSaveFileFormat.Docm:
                    result = ZenbeMex.SaveFormat.Docm;
                    break;

                case WordsSaveFileFormat.Dotx:
                    result = ZenbeMex.SaveFormat.Dotx;
                    break;

                case WordsSaveFileFormat.Dotm:
                    result = ZenbeMex.SaveFormat.Dotm;
                    break;

                case WordsSaveFileFormat.Rtf:
                    result = ZenbeMex.SaveFormat.Rtf;
                    break;

                case WordsSaveFileFormat.WordML:
                    result = ZenbeMex.SaveFormat.WordML;
                    break;

                case WordsSaveFileFormat.Pdf:
                    result = ZenbeMex.SaveFormat.Pdf;
                    break;

                case WordsSaveFileFormat.Xps:
                    result = ZenbeMex.SaveFormat.Xps;
                    break;

                case WordsSaveFileFormat.Ps:
                    result = ZenbeMex.SaveFormat.Ps;
                    break;

                case WordsSaveFileFormat.Mhtml:
                    result = ZenbeMex.SaveFormat.Mhtml;
                    break;

                case WordsSaveFileFormat.Epub:
                    result = ZenbeMex.SaveFormat.Epub;
                    break;

                case WordsSaveFileFormat.Odt:
                    result = ZenbeMex.SaveFormat.Odt;
                    break;

                case WordsSaveFileFormat.Ott:
                    result = ZenbeMex.SaveFormat.Ott;
                    break;

                case WordsSaveFileFormat.Text:
                    result = ZenbeMex.SaveFormat.Text;
                    break;

                case WordsSaveFileFormat.Tiff:
                    result = ZenbeMex.SaveFormat.Tiff;
                    break;

                case WordsSaveFileFormat.Png:
                    result = ZenbeMex.SaveFormat.Png;
                    break;

                case WordsSaveFileFormat.Bmp:
                    result = ZenbeMex.SaveFormat.Bmp;
                    break;

                case WordsSaveFileFormat.Emf:
                    result = ZenbeMex.SaveFormat.Emf;
                    break;

                case WordsSaveFileFormat.Jpeg:
                    result = ZenbeMex.SaveFormat.Jpeg;
                    break;

                // Any other FileFormat value returns the incoming, source-derived format
                // unchanged.
                default:
                    result = format;
                    break;
            }

            return result;
        }

        internal static string ResolveFileExtension(LoadOptions options, SaveOptions saveOptions, bool saveAsDocx)
        {
            // For example, a Doc source, saveAsDocx true and non-Words save options give
            // SaveFormat.Docx and the extension docx.
            return GetFormatExtension(ResolveSaveFormat(options, saveOptions, saveAsDocx));
        }
    }
}
