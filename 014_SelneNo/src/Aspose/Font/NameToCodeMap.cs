namespace Aspose.Font
{
    using System.Collections.Generic;

    /// <summary>
    /// The map from unicode names of glyphsto its code in the font.
    /// Glyph names constituted automatically for the font, for fonts that have the table of names of glyphs with which names doesn't.
    /// otherwise names are given out from the table - "post".
    /// </summary>
    internal class NameToCodeMap
    {
        /// <summary>
        /// The dictionary of the correspondence of glyph to its name in the font is symbolic (unicode-a name) to code of glyph
        /// </summary>
        private Dictionary<string, int> map;

        /// <summary>
        /// Initializes a new instance of the <see cref="NameToCodeMap"/> class.
        /// </summary>
        internal NameToCodeMap()
        {
            // The default comparer matches names ordinally and case-sensitively.
            this.map = new Dictionary<string, int>();
        }

        /// <summary>
        /// Gets the glyph code by its unicode name.
        /// Or sets a value.
        /// </summary>
        /// <param name="name">The unicode name of a glyph.</param>
        /// <returns>
        /// The code of a glyph in the font.
        /// </returns>
        public int this[string name]
        {
            get
            {
                // A missing name throws KeyNotFoundException; check ContainsKey first when the
                // name may be absent.
                return this.map[name];
            }

            internal set
            {
                // Overwrites an existing name, whereas Add throws on a duplicate. A null name
                // throws ArgumentNullException in both.
                this.map[name] = value;
            }
        }

        /// <summary>
        /// Gets the size of the matching table from unicode names of glyphs in glyph codes in the font.
        /// </summary>
        /// <value>
        /// The size of the matching table from unicode names of glyphs in their codes in the font.
        /// </value>
        public int Count
        {
            get { return this.map.Count; }
        }

        /// <summary>
        /// Gets a collection of unicode names of all glyph in a font.
        /// </summary>
        /// <value>
        /// The collection of all unicode names of glyph in a font.
        /// </value>
        public Dictionary<string, int>.KeyCollection Keys
        {
            // A live view of the dictionary: adding names during enumeration makes the enumerator
            // throw.
            get { return this.map.Keys; }
        }

        /// <summary>
        /// Associates a value with specified key.
        /// </summary>
        /// <param name="name">The unicode name of the glyph.</param>
        /// <param name="code">The code of glyph in the font.</param>
        internal void Add(string name, int code)
        {
            // Throws ArgumentException if the name is already mapped.
            this.map.Add(name, code);
        }

        /// <summary>
        /// Returnes true if specified glyph name is exists in current font, else returnes false.
        /// </summary>
        /// <param name="name">Name of the glyph.</param>
        /// <returns>true if specified glyph name is exists, else false</returns>
        public bool ContainsKey(string name)
        {
            return this.map.ContainsKey(name);
        }
    }
}
