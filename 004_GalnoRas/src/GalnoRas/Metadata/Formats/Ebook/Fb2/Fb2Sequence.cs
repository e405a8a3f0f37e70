/*
 * Stores an FB2 series entry, a name, a position number and a language, as a custom package of
 * type Fb2, reading and writing each value by a fixed key.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Ebook.Fb2
{
    /// <summary>
    /// Represents Fb2 sequence
    /// </summary>
    [ComVisible(false)]
    public class Fb2Sequence : Common.CustomPackage
    {
        /// <summary>
        /// Creates new instance
        /// </summary>
        public Fb2Sequence(string name, int number, string lang)
            : base(Common.MetadataType.Fb2)
        {
            SetValue("name", name);
            // The constructor stores a plain int, while the Number property reads it back through
            // ToStruct<int> as int?.
            SetValue("number", number);
            SetValue("lang", lang);
        }

        /// <summary>
        /// Gets sequence name.
        /// </summary>
        public string Name
        {
            get { return GetValue("name").ToClass<string>(); }
        }
        internal void SetName(string value)
        {
            SetValue("name", value);
        }

        /// <summary>
        /// Gets sequence number.
        /// </summary>
        public int? Number
        {
            get { return GetValue("number").ToStruct<int>(); }
        }
        /// <summary>
        /// Accepts int?, so unlike the constructor it can pass a null number to SetValue.
        /// </summary>
        internal void SetNumber(int? value)
        {
            SetValue("number", value);
        }

        /// <summary>
        /// Gets language
        /// </summary>
        public string Lang
        {
            get { return GetValue("lang").ToClass<string>(); }
        }
        internal void SetLang(string value)
        {
            SetValue("lang", value);
        }
    }
}
