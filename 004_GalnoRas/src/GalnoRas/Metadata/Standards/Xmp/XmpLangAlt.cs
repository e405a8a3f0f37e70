namespace GalnoRas.Metadata.Standards.Xmp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Represents the object which encapsulates Language Alternative XMP structure.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpLangAlt : XmpArray
    {
        /// <summary>
        /// The dictionary version of the value.
        /// </summary>
        private IDictionary<string, string> dictionary;

        /// <summary>
        /// Gets the value in specified language.
        /// </summary>
        /// <value>
        /// The value of the field or element.
        /// </value>
        /// <param name="language">The language code.</param>
        /// <returns>Value or element in specified language.</returns>
        /// <exception cref="KeyNotFoundException">Key '{language}' is absent.</exception>
        public string this[string language]
        {
            get
            {
                // An absent language throws KeyNotFoundException. Call Contains first to test for
                // a language.
                return dictionary[language];
            }
        }

        /// <summary>
        /// Gets the list of all contained languages.
        /// </summary>
        public string[] Languages
        {
            get { return dictionary.Keys.ToArray(); }
        }

        /// <summary>
        /// Determines whether specified language is present.
        /// </summary>
        /// <param name="language">The language code.</param>
        /// <returns>
        ///   <c>true</c> if specified language is present; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string language)
        {
            return dictionary.ContainsKey(language);
        }

        /// <summary>
        /// Gets the XMP representation of the value.
        /// </summary>
        /// <returns>
        /// The XMP representation of the value.
        /// </returns>
        public override string GetXmpRepresentation()
        {
            string language = null;

            StringBuilder encapsulator = new StringBuilder("<");
            encapsulator.Append("rdf:Alt");
            encapsulator.Append('>');

            // The entries are written in dictionary enumeration order. Dictionary does not
            // guarantee that order.
            if (this.dictionary.Keys.Count > 0)
            {
                foreach (string key in this.dictionary.Keys)
                {
                    language = key;
                    encapsulator.Append(this.GetXmpRepresentation(language));
                } 
            } 
            else
            {
                // With no entries, a single empty x-default item is still written, so the rdf:Alt
                // element is never empty.
                encapsulator.AppendFormat("<{0} {1}=\"{2}\"/>", "rdf:li", "xml:lang", "x-default");
            }

            encapsulator.AppendFormat("</{0}>", "rdf:Alt");
            return encapsulator.ToString();
        }

        /// <summary>
        /// Converts dictionary to array.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <returns>
        /// List of texts (languages and values).
        /// </returns>
        private static XmpText[] ConvertToArray(IDictionary<string, string> dictionary)
        {
            Guard.ThrowIfNull(dictionary, "dictionary");
            // The array is sized to the entry count, so each pair fills exactly one slot.
            XmpText[] arrayForm = new XmpText[dictionary.Count];
            int arrayFormIndex = 0;
            foreach (KeyValuePair<string, string> keyValuePair in dictionary)
            {
                // The key is passed as the language and the value as the text.
                arrayForm[arrayFormIndex] = new XmpText(keyValuePair.Value, keyValuePair.Key);
                arrayFormIndex++;
            }

            return arrayForm;
        }

        /// <summary>
        /// Gets XMP representation of the value in specific language.
        /// </summary>
        /// <param name="language">The language code.</param>
        /// <returns>XMP representation of the value content.</returns>
        /// <exception cref="KeyNotFoundException">Key '{language}' is absent.</exception>
        private string GetXmpRepresentation(string language)
        {
            string content = "<{0} {1}=\"{2}\">{3}</{0}>";
            object[] args = new object[4];
            args[0] = "rdf:li";
            args[1] = "xml:lang";
            args[2] = language;
            // Only the text content is escaped. The language code is inserted as given.
            args[3] = XmlText2.XmlEscape(this.dictionary[language]);
            return string.Format(content, args);
        }

        /// <summary>
        /// Initializes the dictionary field.
        /// </summary>
        private void InitializeDictionary()
        {
            // The dictionary is rebuilt from scratch on every call, so no stale entries survive.
            dictionary = new Dictionary<string, string>();
            XmpText[] array = (XmpText[])RawValue;
            // A null raw value gives an empty dictionary, which is then written as the default
            // empty item.
            if (array != null)
            {
                foreach (XmpText text in array)
                {
                    // Each language may appear only once. A repeated one throws before it is
                    // added, so the earlier entry is kept until the exception is raised.
                    if (dictionary.ContainsKey(text.GetText()))
                    {
                        throw new ArgumentException("Duplicated languages are not allowed");
                    }

                    dictionary.Add(text.GetText(), text.Value);
                }
            }
        }
    }
}
