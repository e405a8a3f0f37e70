/*
 * Describes a form field whose Type is always FormFieldType.DropDown, holding a list of strings as
 * its Value plus a separate SelectedIndex. Stylesheet and name are fixed by the constructor; all
 * other properties are settable afterwards.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class DropDownFormField : IFormField
    {
        private readonly string _stylesheet;

        private readonly string _name;

        public DropDownFormField(string stylesheet, string name)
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
        /// SelectedIndex and Value are set independently, so an index of 0 coexists with a null
        /// list until Value is assigned.
        /// </summary>
        public int SelectedIndex { get; set; }

        public FormFieldType Type
        {
            get
            {
                return FormFieldType.DropDown;
            }
        }

        public int LocaleId { get; set; }

        public HelpText StatusText { get; set; }

        public HelpText HelpText { get; set; }

        /// <summary>
        /// Starts as null; the list is stored by reference as assigned.
        /// </summary>
        public List<string> Value { get; set; }
    }
}
