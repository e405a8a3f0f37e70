namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a list of extracted fields for a document.
	/// </summary>
	/// <remarks>
	/// <p>This class is not intended to be used directly.</p>
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
    public class DocumentData : System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.FieldData>
    {
        /// <summary>
        /// Gets the number of fields.
        /// </summary>
        public int Count
        {
            // Counts every field, including several with the same name.
            get { return m_fields.Count; }
        }

        /// <summary>
        /// Gets field data by index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the field data to get.
        /// </param>
        /// <returns>
        /// The field data object with specified index.
        /// </returns>
        public FieldData this[int index] 
        {
            get { return m_fields[index]; }
        }

        /// <summary>
        /// Gets fields with the specified name.
        /// </summary>
        /// <param name="fieldName">
        /// The name of the fields.
        /// </param>
        /// <returns>
        /// The list of field data with specified name.
        /// </returns>
        public System.Collections.Generic.IList<FieldData> GetFieldsByName(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new global::System.ArgumentException("fieldName");
            }

            // Lookup is case-insensitive because it matches the key form used in the constructor.
            // A null or empty name throws, and an unknown name gives an empty array rather than
            // null.
            var name = fieldName.ToUpperInvariant();
            if (!m_map.ContainsKey(name))
            {
                return new FieldData[0];
            }
            return m_map[name];
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="global::System.Collections.Generic.IEnumerator{FieldData}"/> that can be used to iterate through the collection.
        /// </returns>
        public System.Collections.Generic.IEnumerator<FieldData> GetEnumerator()
        {
            return m_fields.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="global::System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentData"/> class.
        /// </summary>
        /// <param name="fields">
        /// The collection of data fields.
        /// </param>
        public DocumentData(System.Collections.Generic.IEnumerable<FieldData> fields)
        {
            if (fields == null)
            {
                throw new global::System.ArgumentNullException("fields");
            }
            // The copy keeps the caller's order for indexing and enumeration. The map groups
            // fields that share a name in that same order, and duplicate names are kept.
            m_fields = new global::System.Collections.Generic.List<FieldData>(fields);
            m_map = new global::System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FieldData>>();
            foreach (FieldData field in m_fields)
            {
                // FieldData rejects null or empty names, so this cannot throw on a missing name.
                // Keys are upper-cased with the invariant culture, so "Total" and "total" share
                // one key.
                var name = field.Name.ToUpperInvariant();
                if (!m_map.ContainsKey(name))
                {
                    m_map[name] = new global::System.Collections.Generic.List<FieldData>();
                }
                m_map[name].Add(field);
            }

        }

        private readonly System.Collections.Generic.List<FieldData> m_fields;

        private readonly global::System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FieldData>> m_map;   

	}
}
