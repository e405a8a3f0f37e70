using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Represents the ability to control Email document to HTML (single mail message) conversion
    /// </summary>
    [ComVisible(false)]
    public sealed class EmailEditOptions : IEditOptions
    {
        /// <summary>
        /// The constructor assigns through the property, whose setter stores any value without
        /// checks. There is no parameterless constructor, so the caller must choose an output.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private MailMessageOutput mailMessageOutput;
        
        /// <summary>
        /// Initializes a new, default instance of the <see cref="EmailEditOptions"/> class
        /// </summary>
        /// <param name="mailMessageOutput"><see cref="MailMessageOutput"/> what should be rendered</param>
        public EmailEditOptions(MailMessageOutput mailMessageOutput) => this.MailMessageOutput = mailMessageOutput;
        
        
        /// <summary>
        /// Gets or sets <see cref="MailMessageOutput"/> to extract from <see cref="Formats.EmailFormats.Eml"/> file, e.g. original text, header only, preview image, etc.
        /// </summary>
        public MailMessageOutput MailMessageOutput
        {
            get => this.mailMessageOutput;
            set => this.mailMessageOutput = value;
        }
    }
}
