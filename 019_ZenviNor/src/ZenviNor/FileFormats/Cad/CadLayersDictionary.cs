using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Layers dictionary - contains table entries of layers.
    /// </summary>
    public class CadLayersDictionary : NonGenericDictionary, ICloneable
    {
        /// <summary>
        /// Typed view of the dictionary held by the base class; both refer to one instance.
        /// </summary>
        readonly Dictionary<string, CadLayerTable> _dictionaryImplementation;

        /// <summary>
        /// Extra code/value parameters that travel with the layer table, kept in order; Clone
        /// copies the list but not the items in it.
        /// </summary>
        public List<CadCodeValue> Parameters;

        private CadApplicationCodesContainer appCodes;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CadLayersDictionary()
            : base(new Dictionary<string, CadLayerTable>())
        {
            // Valid only while the base is constructed with a Dictionary<string, CadLayerTable>.
            _dictionaryImplementation = (Dictionary<string, CadLayerTable>)Dictionary;
            Parameters = new List<CadCodeValue>();
            appCodes = new CadApplicationCodesContainer();
        }

        /// <summary>
        /// The setter accepts any container, including null, which would make Clone throw when it
        /// reads Codes.
        /// </summary>
        public CadApplicationCodesContainer ApplicationCodesContainer
        {
            get
            {
                return appCodes;
            }
            set { appCodes = value; }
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
        public ICollection<CadLayerTable> ValuesTyped
        {
            get { return _dictionaryImplementation.Values; }
        }

        /// <summary>
        /// Gets or sets the <see cref="CadLayerTable"/> at the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="CadTables.CadLayerTable"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public CadLayerTable this[string key]
        {
            // Throws KeyNotFoundException when no layer has this name.
            get { return _dictionaryImplementation[key]; }
            set { _dictionaryImplementation[key] = value; }
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(string key, CadLayerTable value)
        {
            // Throws on a duplicate or null layer name; use the indexer to overwrite.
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
        public bool TryGetValue(string key, out CadLayerTable value)
        {
            return _dictionaryImplementation.TryGetValue(key, out value);
        }

        /// <summary>
        /// Layer tables and parameter values are shared with the original; only the lists and the
        /// application-code entries are new objects.
        /// </summary>
        public object Clone()
        {
            var newInstance = new CadLayersDictionary();
            foreach (string key in this._dictionaryImplementation.Keys)
            {
                newInstance.Add(key, this._dictionaryImplementation[key]);
            }

            foreach (var param in this.Parameters)
            {
                newInstance.Parameters.Add(param);
            }

            // The new instance starts with its own empty container, so each code index gets a
            // fresh list before entries are copied into it.
            foreach (var codeIndex in appCodes.Codes.Keys)
            {
                // The guard keeps Add from throwing if the fresh container already holds this
                // index.
                if (!newInstance.appCodes.Codes.ContainsKey(codeIndex))
                {
                    newInstance.appCodes.Codes.Add(codeIndex, new List<CadApplicationCodes>());
                }

                foreach (var appCode in appCodes.Codes[codeIndex])
                {
                    // Each CadApplicationCodes is rebuilt by name with a new CodesList, so adding
                    // codes to the clone leaves the original untouched; the code values themselves
                    // are still shared.
                    var newAppCode = new CadApplicationCodes(appCode.Name);
                    foreach (var appCodeCodes in appCode.CodesList)
                    {
                        newAppCode.CodesList.Add(appCodeCodes);
                    }
                    // Reads through the property, which here returns the same container as
                    // newInstance.appCodes.
                    newInstance.ApplicationCodesContainer.Codes[codeIndex].Add(newAppCode);
                }
            }
            return newInstance;
        }
    }


}
