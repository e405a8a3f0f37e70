/*
 * Pairs a field name with a replacement name, which the constructor sets to the name plus "_fixed"
 * (for example "Box1" becomes "Box1_fixed"); callers may overwrite it later.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class InvalidFormField
    {
        private readonly string _name;

        public InvalidFormField(string name)
        {
            _name = name;
            FixedName = string.Format("{0}_fixed", name);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string FixedName { get; set; }
    }
}
