/*
 * Describes a form field whose Type is always FormFieldType.Date. Stylesheet and name are fixed at
 * construction, while read-only state, locale id, the two help texts and the DateTime value remain
 * settable afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class DateFormField : IFormField
    {
        private readonly string _stylesheet;

        private readonly string _name;

        public DateFormField(string stylesheet, string name)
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

        /// <summary>
        /// The type tag is a constant per class, which is the only thing telling this field apart
        /// from the CurrentDate field whose members otherwise match.
        /// </summary>
        public FormFieldType Type
        {
            get
            {
                return FormFieldType.Date;
            }
        }

        public int LocaleId { get; set; }

        public HelpText StatusText { get; set; }

        public HelpText HelpText { get; set; }

        public System.DateTime Value { get; set; }
    }
}
