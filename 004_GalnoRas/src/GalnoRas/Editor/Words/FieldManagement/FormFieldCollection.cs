/*
 * Keeps form fields keyed by their Name so they can be looked up by name or enumerated. Fields
 * enter only through the internal AddField, and reads go through the indexer, the typed
 * GetFormField or enumeration over the stored values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Words.FieldManagement
{
    [ComVisible(false)]
    public sealed class FormFieldCollection : System.Collections.Generic.IEnumerable<IFormField>
    {
        /// <summary>
        /// The default string comparer makes keys case-sensitive, so "Name" and "name" are
        /// different fields.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, IFormField> _fields;

        public FormFieldCollection()
        {
            _fields = new System.Collections.Generic.Dictionary<string, IFormField>();
        }

        /// <summary>
        /// Enumeration order follows the dictionary and is not defined as insertion order.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IFormField> GetEnumerator()
        {
            return _fields.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The first field added under a name wins: later fields with the same Name are dropped
        /// silently, and a null Name makes the dictionary throw.
        /// </summary>
        internal void AddField(IFormField field)
        {
            if (!_fields.ContainsKey(field.Name))
            {
                _fields.Add(field.Name, field);
            }
        }

        /// <summary>
        /// An unknown name yields null instead of an exception.
        /// </summary>
        public IFormField this[string name]
        {
            get
            {
                IFormField field;
                if (_fields.TryGetValue(name, out field))
                {
                    return field;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns default(T) when the name is absent; a stored field of another type makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public T GetFormField<T>(string name) where T : IFormField
        {
            IFormField result;
            if (_fields.TryGetValue(name, out result))
            {
                return (T)result;
            }
            return default(T);
        }
    }
}
