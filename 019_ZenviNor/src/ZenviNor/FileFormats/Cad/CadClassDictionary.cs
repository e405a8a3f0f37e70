using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Class dictionary - contains class types for unresolved classes.
    /// </summary>
    public class CadClassDictionary : NonGenericDictionary, ICloneable
    {
        /// <summary>
        /// Typed view of the same dictionary passed to the base class, so typed and untyped access
        /// always see the same entries.
        /// </summary>
        readonly Dictionary<string, CadClassEntity> _dictionaryImplementation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CadClassDictionary()
            : base(new Dictionary<string, CadClassEntity>())
        {
            // The cast holds only because the constructor passes a Dictionary<string,
            // CadClassEntity> to the base; changing that argument type breaks it at run time.
            _dictionaryImplementation = (Dictionary<string, CadClassEntity>)Dictionary;
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>
        /// The keys.
        /// </value>
        public ICollection<string> KeysTyped
        {
            get { return _dictionaryImplementation.Keys; }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public ICollection<CadClassEntity> ValuesTyped
        {
            get { return _dictionaryImplementation.Values; }
        }

        /// <summary>
        /// Gets or sets the <see cref="CadClassEntity"/> at the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="CadClassEntity"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public CadClassEntity this[string key]
        {
            // Throws KeyNotFoundException for an absent key; use TryGetValue when a missing class
            // is expected.
            get { return _dictionaryImplementation[key]; }
            // Setting replaces an existing entry or adds a new one, unlike Add, which throws on a
            // duplicate key.
            set { _dictionaryImplementation[key] = value; }
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(string key, CadClassEntity value)
        {
            // Throws ArgumentException if the key already exists and ArgumentNullException for a
            // null key.
            _dictionaryImplementation.Add(key, value);
        }

        /// <summary>
        /// Determines whether the specified key contains key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key contains key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(string key)
        {
            return _dictionaryImplementation.ContainsKey(key);
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool Remove(string key)
        {
            return _dictionaryImplementation.Remove(key);
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool TryGetValue(string key, out CadClassEntity value)
        {
            return _dictionaryImplementation.TryGetValue(key, out value);
        }

        /// <summary>
        /// Shallow copy: the new dictionary holds the same CadClassEntity instances, so editing an
        /// entity through the clone also changes it in the original.
        /// </summary>
        public object Clone()
        {
            var newInstance = new CadClassDictionary();
            // Enumerating keys and indexing each one costs a second lookup per entry; iterating
            // pairs would give the same result.
            foreach (string key in this._dictionaryImplementation.Keys)
            {
                newInstance.Add(key, this._dictionaryImplementation[key]);

            }
            return newInstance;
        }
    }
}
