using System;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Words.FieldManagement
{
	/// <summary>
	/// Represents a CheckBox form field in the document.
	/// </summary>
	[ComVisible(false)]
    public sealed class CheckBoxForm : IFormField
    {
        #region Fields

        /// <summary>
        /// The stylesheet and name are set once in the constructor and never change afterwards.
        /// Neither is checked for null.
        /// </summary>
        private readonly string stylesheet;
        
        /// <summary>
        /// The @ prefix is needed because readonly is a C# keyword.
        /// </summary>
        private bool @readonly;
        
        private readonly string name;
        
        /// <summary>
        /// Defaults to 0 until set, and any int is accepted without a range check.
        /// </summary>
        private int localeId;
        
        private HelpText statusText;
        
        private HelpText helpText;
        
        /// <summary>
        /// Defaults to false, so a new check box starts unchecked.
        /// </summary>
        private bool value;
        #endregion
        /// <summary>
        /// Creates a new instance of <see cref="CheckBoxForm"/> class.
        /// </summary>
        public CheckBoxForm(string stylesheet, string name)
        {
            this.stylesheet = stylesheet;
            this.name = name;
        }
        /// <summary>
        /// Gets CSS stylesheet of the form field.
        /// </summary>
        public string Stylesheet => stylesheet;

        /// <summary>
        /// Gets a indication whether the form field is readonly.
        /// </summary>
        public bool Readonly
        {
            get => this.@readonly;
            set => this.@readonly = value;
        }
        /// <summary>
        /// Gets a name of the form field.
        /// </summary>
        public string Name => name;

        /// <summary>
        /// Returns FormFieldType of the form field.
        /// </summary>
        public FormFieldType Type => FormFieldType.CheckBox;

        /// <summary>
        /// Gets or set language locale of form field.
        /// </summary>
        public int LocaleId
        {
            get => this.localeId;
            set => this.localeId = value;
        }

        /// <summary>
        /// Gets or sets status bar text <see cref="T:GalnoRas.Editor.Form.HelpText" /> value of the form field.
        /// </summary>
        public HelpText StatusText
        {
            get => this.statusText;
            set => this.statusText = value;
        }

        /// <summary>
        /// Gets or sets a <see cref="T:GalnoRas.Editor.Form.HelpText" /> value of the form field.
        /// </summary>
        public HelpText HelpText
        {
            get => this.helpText;
            set => this.helpText = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether check box is checked or not.
        /// </summary>
        public bool Value
        {
            get => this.value;
            set => this.value = value;
        }
    }
}
