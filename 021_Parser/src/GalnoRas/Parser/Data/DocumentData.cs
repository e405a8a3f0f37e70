/*
 * Holds the fields extracted from a document together with the template used, keeping them in
 * their original order and also grouping them by name for lookups that ignore case. The
 * constructor copies the fields once and builds the groups under upper-invariant names.
 * Enumeration, Count and the indexer use the ordered copy, while GetFieldsByName uses the groups.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Parser.Templates;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Document data.
    /// </summary>
    /// <inheritdoc cref="IEnumerable{T}"/>
    public class DocumentData : IEnumerable<FieldData>
    {
        private readonly Template template;
        private readonly List<FieldData> fields;
        /// <summary>
        /// Keys are upper-invariant names, so "Total" and "TOTAL" share one list, and each list
        /// keeps the input order.
        /// </summary>
        private readonly Dictionary<string, List<FieldData>> fieldsByName;

        public DocumentData(Template template, IEnumerable<FieldData> fields)
        {
            // Only the field sequence is required; the template is not checked and may be null.
            if (fields == null)
                throw new ArgumentNullException("fields");

            this.template = template;
            // The sequence is copied, so later changes to the caller's collection don't affect
            // this object.
            this.fields = new List<FieldData>(fields);
            this.fieldsByName = new Dictionary<string, List<FieldData>>();
            foreach (var item in this.fields)
            {
                var name = item.Name.ToUpperInvariant();
                if (!this.fieldsByName.ContainsKey(name))
                    this.fieldsByName[name] = new List<FieldData>();

                this.fieldsByName[name].Add(item);
            }
        }

        public int Count
        {
            get { return this.fields.Count; }
        }

        /// <summary>
        /// Gets template used to obtain document data.
        /// </summary>
        /// <value>
        /// Template used to obtain document data.
        /// </value>
        public Template Template
        {
            get { return this.template; }
        }

        public FieldData this[int index]
        {
            get { return this.fields[index]; }
        }

        public IList<FieldData> GetFieldsByName(string fieldName)
        {
            if (String.IsNullOrEmpty(fieldName))
                throw new ArgumentException("Field name is not specified.");

            var fieldNameUpperInvariant = fieldName.ToUpperInvariant();
            // An unknown name returns an empty array, not null; a known name returns the stored
            // group list itself.
            if (!this.fieldsByName.ContainsKey(fieldNameUpperInvariant))
                return new FieldData[0];

            return this.fieldsByName[fieldNameUpperInvariant];
        }

        public IEnumerator<FieldData> GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
