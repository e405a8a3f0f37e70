using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    /// <summary>
    /// Represents in-built text form field.
    /// </summary>
    [ComVisible(false)]
    public sealed class TextFormField : IFormField
    {
        /// <summary>
        /// Stylesheet and name are fixed at construction; every other field keeps its default
        /// (editable, locale 0, null texts and value, max length 0) until set.
        /// </summary>
        private readonly string stylesheet;
        private bool readonly_;
        private readonly string name;
        private int localeId;
        private HelpText statusText;
        private HelpText helpText;
        private string value;
        private int maxLength;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stylesheet">Style sheet</param>
        /// <param name="name">Field name</param>
        public TextFormField(string stylesheet, string name)
        {
            // Neither argument is checked, so either may be null.
            this.stylesheet = stylesheet;
            this.name = name;
        }

        /// <summary>
        /// Gets the style sheet
        /// </summary>
        public string Stylesheet
        {
            get { return stylesheet; }
        }

        /// <summary>
        /// Gets or sets a value determining whether the formfield is read-only
        /// </summary>
        public bool Readonly
        {
            get { return readonly_; }
            set { readonly_ = value; }
        }

        /// <summary>
        /// Gets the field name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the field type
        /// </summary>
        public FormFieldType Type
        {
            // Always Text, whatever the name or style sheet.
            get { return FormFieldType.Text; }
        }

        /// <summary>
        /// Gets or sets the system locale id
        /// </summary>
        public int LocaleId
        {
            get { return localeId; }
            set { localeId = value; }
        }

        /// <summary>
        /// Gets or sets a help text for Status Bar
        /// </summary>
        public HelpText StatusText
        {
            get { return statusText; }
            set { statusText = value; }
        }

        /// <summary>
        /// Gets or sets a document helptext
        /// </summary>
        public HelpText HelpText
        {
            get { return helpText; }
            set { helpText = value; }
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public string Value
        {
            get { return value; }
            // Stored as given; nothing here compares the value with MaxLength or Readonly.
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the max length
        /// </summary>
        public int MaxLength
        {
            get { return maxLength; }
            // Any int is accepted, including zero and negatives.
            set { maxLength = value; }
        }
    }
}
