/*
 * Describes a form field whose Type is always FormFieldType.Number, with a float Value and a
 * MaxLength. Stylesheet and name are fixed at construction, and the remaining properties can be
 * set afterwards.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class NumberFormField : IFormField
    {
        private readonly string _stylesheet;

        private readonly string _name;

        public NumberFormField(string stylesheet, string name)
        {
            _stylesheet = stylesheet;
            _name = name;
        }

        public string Stylesheet
        {
            get
            {
                return _stylesheet;
            }
        }

        public bool Readonly { get; set; }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public FormFieldType Type
        {
            get
            {
                return FormFieldType.Number;
            }
        }

        public int LocaleId { get; set; }

        public HelpText StatusText { get; set; }

        public HelpText HelpText { get; set; }

        /// <summary>
        /// Being a float, Value keeps only about seven significant digits.
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// Starts at 0 and is only stored; nothing in this class applies it to Value.
        /// </summary>
        public int MaxLength { get; set; }
    }
}
