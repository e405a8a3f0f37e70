using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents options related to view rendering.
    /// </summary>
    [ComVisible(false)]
    public abstract class BaseViewOptions
    {
        /// <summary>
        /// Internal-only switches reached through the Get/Set methods below. All start false and
        /// have no public property.
        /// </summary>
        private bool customFlagOne;
        private bool customFlagTwo;
        private bool customFlagThree;
        private bool customFlagFour;
        private bool customFlagFive;
        /// <summary>
        /// One field backs both RemoveComments and RenderComments; it starts false, so comments are
        /// rendered by default.
        /// </summary>
        private bool removeComments;
        /// <summary>
        /// Notes and hidden pages stay off unless set to true.
        /// </summary>
        private bool renderNotes;
        private bool renderHiddenPages;
        private string defaultFontName;
        /// <summary>
        /// Each instance builds its own format-specific option objects. Changing one instance's
        /// sub-options does not affect another unless the same object is assigned to both.
        /// </summary>
        private ArchiveOptions archiveOptions = new ArchiveOptions();
        /// <summary>
        /// CAD starts at a scale factor of 1 and spreadsheets start split by page breaks; the other
        /// formats use their parameterless constructors.
        /// </summary>
        private CadOptions cadOptions = CadOptions.ForRenderingByScaleFactor(1f);
        private EmailOptions emailOptions = new EmailOptions();
        private OutlookOptions outlookOptions = new OutlookOptions();
        private MailStorageOptions mailStorageOptions = new MailStorageOptions();
        private PdfOptions pdfOptions = new PdfOptions();
        private ProjectManagementOptions projectManagementOptions = new ProjectManagementOptions();
        private SpreadsheetOptions spreadsheetOptions = SpreadsheetOptions.ForRenderingByPageBreaks();
        private WordProcessingOptions wordProcessingOptions = new WordProcessingOptions();
        private VisioRenderingOptions visioRenderingOptions = new VisioRenderingOptions();
        private TextOptions textOptions = new TextOptions();
        private PresentationOptions presentationOptions = new PresentationOptions();
        private WebDocumentOptions webDocumentOptions = new WebDocumentOptions();

        internal bool GetCustomFlagOne() { return customFlagOne; }

        internal void SetCustomFlagOne(bool a) { customFlagOne = a; }

        internal bool GetCustomFlagTwo() { return customFlagTwo; }

        internal void SetCustomFlagTwo(bool a) { customFlagTwo = a; }

        internal bool GetCustomFlagThree() { return customFlagThree; }

        internal void SetCustomFlagThree(bool a) { customFlagThree = a; }

        internal bool GetCustomFlagFour() { return customFlagFour; }

        internal void SetCustomFlagFour(bool a) { customFlagFour = a; }

        internal bool GetCustomFlagFive() { return customFlagFive; }

        internal void SetCustomFlagFive(bool a) { customFlagFive = a; }

        /// <summary>
        /// Gets or sets a value indicating whether to render comments for supported document formats.
        /// </summary>
        [Obsolete("Use 'RemoveComments' property insted")]
        public bool RenderComments
        {
            // Inverse view of RemoveComments: setting RenderComments to false sets RemoveComments
            // to true, and the reverse.
            get { return !RemoveComments; }
            set { RemoveComments = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to remove comments for supported document formats.
        /// </summary>
        public bool RemoveComments
        {
            get { return removeComments; }
            set { removeComments = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render notes for supported document formats.
        /// </summary>
        public bool RenderNotes
        {
            get { return renderNotes; }
            set { renderNotes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render hidden pages of supported document formats.
        /// </summary>
        public bool RenderHiddenPages
        {
            get { return renderHiddenPages; }
            set { renderHiddenPages = value; }
        }

        /// <summary>
        /// Gets or sets name of the default font.
        /// </summary>
        public string DefaultFontName
        {
            get { return defaultFontName; }
            // Null by default; no check is made on the name here.
            set { defaultFontName = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for BZip2, Gzip and ZIP archive files.
        /// </summary>
        public ArchiveOptions ArchiveOptions
        {
            get { return archiveOptions; }
            // This and the other option setters accept null and store it as is, so code reading
            // these properties cannot assume a non-null value once a caller has assigned one.
            set { archiveOptions = value; }
        }

        /// <summary>
        /// Gets or sets CAD file format-specific options.
        /// </summary>
        public CadOptions CadOptions
        {
            get { return cadOptions; }
            set { cadOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for MIME messages.
        /// </summary>
        public EmailOptions EmailOptions
        {
            get { return emailOptions; }
            set { emailOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for MS Outlook e-mail messages and personal storage files.
        /// </summary>
        public OutlookOptions OutlookOptions
        {
            get { return outlookOptions; }
            set { outlookOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for mail storage files.
        /// </summary>
        public MailStorageOptions MailStorageOptions
        {
            get { return mailStorageOptions; }
            set { mailStorageOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for PDF documents.
        /// </summary>
        public PdfOptions PdfOptions
        {
            get { return pdfOptions; }
            set { pdfOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for project management for Microsoft Project (MPP) files.
        /// </summary>
        public ProjectManagementOptions ProjectManagementOptions
        {
            get { return projectManagementOptions; }
            set { projectManagementOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for spreadsheets.
        /// </summary>
        public SpreadsheetOptions SpreadsheetOptions
        {
            get { return spreadsheetOptions; }
            set { spreadsheetOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for word processing documents.
        /// </summary>
        public WordProcessingOptions WordProcessingOptions
        {
            get { return wordProcessingOptions; }
            set { wordProcessingOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for Visio .vsd fils.
        /// </summary>
        public VisioRenderingOptions VisioRenderingOptions
        {
            get { return visioRenderingOptions; }
            set { visioRenderingOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for plain text documents.
        /// </summary>
        public TextOptions TextOptions
        {
            get { return textOptions; }
            set { textOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for presentations.
        /// </summary>
        public PresentationOptions PresentationOptions
        {
            get { return presentationOptions; }
            set { presentationOptions = value; }
        }

        /// <summary>
        /// Gets or sets format-specific options for web documents.
        /// </summary>
        public WebDocumentOptions WebDocumentOptions
        {
            get { return webDocumentOptions; }
            set { webDocumentOptions = value; }
        }
    }
}
