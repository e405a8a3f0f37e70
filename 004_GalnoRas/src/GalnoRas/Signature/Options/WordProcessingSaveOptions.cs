using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using ZenbeMex;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Options to save a word processing document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WordProcessingSaveOptions : SaveOptions
    {
        /// <summary>
        /// Set to Default by InitializeDefaults, which leaves the format as resolved from the
        /// loaded document.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WordProcessingSaveFileFormat saveFileFormat;
        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingSaveOptions"/> class.
        /// </summary>
		public WordProcessingSaveOptions()
        {
            // Sets Password to an empty string rather than null, and FileFormat to Default.
            InitializeDefaults();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingSaveOptions"/> class.
        /// </summary>
        /// <param name="fileFormat">Format of the file.</param>
        public WordProcessingSaveOptions(WordProcessingSaveFileFormat fileFormat)
        {
            InitializeDefaults();
            // Assigned after InitializeDefaults, so the defaults do not overwrite it.
            FileFormat = fileFormat;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingSaveOptions"/> class.
        /// </summary>
        /// <param name="overwriteExistingFile">Determines whether to overwrite an existing file in the storage. Default is <c>False</c>.
        /// <para>If the storage already contains a file object with this name 
        /// and overwriteExistingFile is false then file name changed to the next available file name in the storage.</para>
        /// <para>   Example: 
        /// <para>original output path result: MyDocument.txt</para>
        /// <para>new mutated result: MyDocument(1).txt</para>
        /// </para></param>
        public WordProcessingSaveOptions(bool overwriteExistingFile)
            : base(overwriteExistingFile)
        {
            // The base constructor stores the overwrite flag first. InitializeDefaults touches
            // only Password and FileFormat, so the flag is kept.
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingSaveOptions"/> class.
        /// </summary>
        /// <param name="fileFormat">Format of the file.</param>
        /// <param name="overwriteExistingFile">Determines whether to overwrite an existing file in the storage. Default is <c>False</c>.
        /// <para>If the storage already contains a file object with this name 
        /// and overwriteExistingFile is false then file name changed to the next available file name in the storage.</para>
        /// <para>   Example: 
        /// <para>original output path result: MyDocument.txt</para>
        /// <para>new mutated result: MyDocument(1).txt</para>
        /// </para></param>
        public WordProcessingSaveOptions(WordProcessingSaveFileFormat fileFormat, bool overwriteExistingFile)
            : base(overwriteExistingFile)
        {
            InitializeDefaults();
            FileFormat = fileFormat;
        }

        /// <summary>
        /// Gets or sets the format of the file. If not set, call to Save uses extension from the file name.
        /// </summary>
        /// <value>
        /// The format of the file.
        /// </value>
        public WordProcessingSaveFileFormat FileFormat
		{
            get
            {
                return saveFileFormat;
            }
			set
			{
                saveFileFormat = value;
			}
		}

        internal void InitializeDefaults()
        {
            Password = string.Empty;
            FileFormat = WordProcessingSaveFileFormat.Default;
        }

        /// <summary>
        /// The extension is the lowercased enum name, except for formats whose name is not a file
        /// extension. For example, Docx gives "docx", FlatOpc and WordML give "xml", and
        /// XamlFlowPack gives "xaml".
        /// </summary>
        internal static string GetExtensionName(SaveFormat saveOptions)
        {
            string saveFormatValue = saveOptions.ToString();
            switch (saveOptions)
            {
                case SaveFormat.FlatOpc:
                    saveFormatValue = "xml";
                    break;
                case SaveFormat.HtmlFixed:
                    saveFormatValue = "html";
                    break;
                case SaveFormat.XamlFixed:
                case SaveFormat.XamlFlow:
                case SaveFormat.XamlFlowPack:
                     saveFormatValue = "xaml";
                     break;
                case SaveFormat.OpenXps:
                    saveFormatValue = "xps";
                    break;
                case SaveFormat.FlatOpcMacroEnabled:
                    saveFormatValue = "xml";
                    break;
                case SaveFormat.FlatOpcTemplate:
                    saveFormatValue = "xml";
                    break;
                case SaveFormat.FlatOpcTemplateMacroEnabled:
                    saveFormatValue = "xml";
                    break;
                case SaveFormat.Text:
                    saveFormatValue = "txt";
                    break;
                case SaveFormat.WordML:
                    saveFormatValue = "xml";
                    break;
            }
            return saveFormatValue.ToLower();            
        }

        /// <summary>
        /// Chooses the save format that matches the loaded document. With isMaster true, Doc and
        /// Rtf sources are saved as Docx instead. Any source not listed here also becomes Docx.
        /// </summary>
        internal static SaveFormat MapLoadFormat(LoadOptions loadOptions, bool isMaster)
        {
            DocumentFormat2 documentFormat = loadOptions.GetResourceContext();
            SaveFormat saveFormat;
            switch (documentFormat)
            {
                case DocumentFormat2.Doc:
                    // For example, a Doc source gives Docx when isMaster is true and Doc
                    // otherwise.
                    saveFormat = isMaster ? SaveFormat.Docx : SaveFormat.Doc;
                    break;
                case DocumentFormat2.Docm:
                    saveFormat = SaveFormat.Docm;
                    break;
                case DocumentFormat2.Dotx:
                    saveFormat = SaveFormat.Dotx;
                    break;
                case DocumentFormat2.Dotm:
                    saveFormat = SaveFormat.Dotm;
                    break;
                case DocumentFormat2.Rtf:
                    saveFormat = isMaster ? SaveFormat.Docx : SaveFormat.Rtf;
                    break;
                case DocumentFormat2.OpenDocument:
                    saveFormat = SaveFormat.Odt;
                    break;
                case DocumentFormat2.Ott:
                    saveFormat = SaveFormat.Ott;
                    break;
                case DocumentFormat2.Azw3:
                    saveFormat = SaveFormat.Azw3;
                    break;
                default:
                    saveFormat = SaveFormat.Docx;
                    break;
            }
            return saveFormat;
        }

        /// <summary>
        /// The format from the loaded document comes first. An explicit FileFormat on
        /// WordProcessingSaveOptions then overrides it. Any other SaveOptions type keeps the
        /// loaded-document format.
        /// </summary>
        internal static SaveFormat ResolveSaveFormat(LoadOptions loadOptions, SaveOptions saveOptions, bool isMaster)
        {
            SaveFormat saveFormat = MapLoadFormat(loadOptions, isMaster);
            WordProcessingSaveOptions wordProcessingSaveOptions = saveOptions as WordProcessingSaveOptions;
            if (wordProcessingSaveOptions != null)
            {
                saveFormat = wordProcessingSaveOptions.MapToSaveFormat(saveFormat);
            }
            return saveFormat;
        }

        /// <summary>
        /// FileFormat Default, or any value without a case, returns the incoming format unchanged.
        /// For example, an Rtf source with isMaster false stays Rtf, while FileFormat Pdf turns it
        /// into Pdf.
        /// </summary>
        internal SaveFormat MapToSaveFormat(SaveFormat saveFormat)
        {
            switch (this.FileFormat)
            {
                // Word processing
                case WordProcessingSaveFileFormat.Doc:
                    saveFormat = SaveFormat.Doc;
                    break;
                case WordProcessingSaveFileFormat.Dot:
                    saveFormat = SaveFormat.Dot;
                    break;
                case WordProcessingSaveFileFormat.Docx:
                    saveFormat = SaveFormat.Docx;
                    break;
                case WordProcessingSaveFileFormat.Docm:
                    saveFormat = SaveFormat.Docm;
                    break;
                case WordProcessingSaveFileFormat.Dotx:
                    saveFormat = SaveFormat.Dotx;
                    break;
                case WordProcessingSaveFileFormat.Dotm:
                    saveFormat = SaveFormat.Dotm;
                    break;
                case WordProcessingSaveFileFormat.FlatOpc:
                    saveFormat = SaveFormat.FlatOpc;
                    break;
                case WordProcessingSaveFileFormat.FlatOpcTemplate:
                    saveFormat = SaveFormat.FlatOpcTemplate;
                    break;
                case WordProcessingSaveFileFormat.FlatOpcMacroEnabled:
                    saveFormat = SaveFormat.FlatOpcMacroEnabled;
                    break;
                case WordProcessingSaveFileFormat.FlatOpcTemplateMacroEnabled:
                    saveFormat = SaveFormat.FlatOpcTemplateMacroEnabled;
                    break;
                case WordProcessingSaveFileFormat.Rtf:
                    saveFormat = SaveFormat.Rtf;
                    break;
                case WordProcessingSaveFileFormat.WordML:
                    saveFormat = SaveFormat.WordML;
                    break;
                case WordProcessingSaveFileFormat.Pdf:
                    saveFormat = SaveFormat.Pdf;
                    break;
                case WordProcessingSaveFileFormat.Xps:
                    saveFormat = SaveFormat.Xps;
                    break;
                case WordProcessingSaveFileFormat.Mhtml:
                    saveFormat = SaveFormat.Mhtml;
                    break;
                case WordProcessingSaveFileFormat.Epub:
                    saveFormat = SaveFormat.Epub;
                    break;
                case WordProcessingSaveFileFormat.Ps:
                    saveFormat = SaveFormat.Ps;
                    break;
                case WordProcessingSaveFileFormat.Odt:
                    saveFormat = SaveFormat.Odt;
                    break;
                case WordProcessingSaveFileFormat.Ott:
                    saveFormat = SaveFormat.Ott;
                    break;
                case WordProcessingSaveFileFormat.Text:
                    saveFormat = SaveFormat.Text;
                    break;
                case WordProcessingSaveFileFormat.Tiff:
                    saveFormat = SaveFormat.Tiff;
                    break;
                case WordProcessingSaveFileFormat.Png:
                    saveFormat = SaveFormat.Png;
                    break;
                case WordProcessingSaveFileFormat.Bmp:
                    saveFormat = SaveFormat.Bmp;
                    break;
                case WordProcessingSaveFileFormat.Emf:
                    saveFormat = SaveFormat.Emf;
                    break;
                case WordProcessingSaveFileFormat.Jpeg:
                    saveFormat = SaveFormat.Jpeg;
                    break;
                case WordProcessingSaveFileFormat.Azw3:
                    saveFormat = SaveFormat.Azw3;
                    break;
            }
            return saveFormat;
        }

        /// <summary>
        /// Resolves the save format first, then names its extension. For example, a Docm source
        /// with FileFormat Default gives "docm".
        /// </summary>
        internal static string GetOutputExtension(LoadOptions loadOptions, SaveOptions saveOptions, bool isMaster)
        {
            SaveFormat saveFormat = ResolveSaveFormat(loadOptions, saveOptions, isMaster);
            string result = GetExtensionName(saveFormat);
            return result;
        }
    }
}
