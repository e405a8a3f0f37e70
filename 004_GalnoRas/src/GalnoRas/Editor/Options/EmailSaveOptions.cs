using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Save options when turning Email document into a single message HTML file or into an <see cref="Formats.EmailFormats.Eml"/>
    /// </summary>
    [ComVisible(false)]
    public sealed class EmailSaveOptions : ISaveOptions
    {
        /// <summary>
        /// The constructor assigns through the property, whose setter stores any value without
        /// checks. There is no parameterless constructor, so the caller must choose an output.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private MailMessageOutput mailMessageOutput;

        /// <summary>
        /// Initializes a new, default instance of the <see cref="EmailSaveOptions"/> class
        /// </summary>
        /// <param name="mailMessageOutput"><see cref="MailMessageOutput"/> what should be rendered</param>
        public EmailSaveOptions(MailMessageOutput mailMessageOutput) => this.MailMessageOutput = mailMessageOutput;
        
        /// <summary>
        /// Gets or sets <see cref="MailMessageOutput"/> to export to <see cref="Formats.EmailFormats.Eml"/> or HTML file, e.g. original text, header only, preview image, etc.
        /// </summary>
        public MailMessageOutput MailMessageOutput
        {
            get => this.mailMessageOutput;
            set => this.mailMessageOutput = value;
        }
    }
}
