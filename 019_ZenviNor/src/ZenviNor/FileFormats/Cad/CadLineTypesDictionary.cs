using ZenviNor.FileFormats.Cad.CadTables;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Represents object that stores CAD LineTypes as a collection of pair "Name-LineType"
    /// This class doesn't provide any additional features and behavior
    /// just overrides default <see cref="Dictionary{TKey,TValue}"/> behavior.
    /// </summary>
    [ComVisible(false)]
    public class CadLineTypesDictionary : NonGenericDictionary, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// CAD line type objects by line type name
        /// </summary>
        private readonly Dictionary<string, CadLineTypeTableObject> lineTypes;

        internal List<string> lineTypeNames = null;
        /// <summary>
        /// Line type Symbol table Group Codes 
        /// </summary>
        private CadSymbolTableGroupCodes symbolTableGroupCodes = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="CadLineTypesDictionary" /> class.
        /// </summary>
        public CadLineTypesDictionary()
            : base(new Dictionary<string, CadLineTypeTableObject>())
        {
            // The base dictionary is the same object, so both views stay in sync.
            this.lineTypes = (Dictionary<string, CadLineTypeTableObject>)this.Dictionary;
            this.symbolTableGroupCodes = new CadSymbolTableGroupCodes();
        }

        /// <summary>
        /// Both names are read from resources once, when the type is first used.
        /// </summary>
        internal static string ByLayerLineTypeName = ResourceStrings2.GetString(-923316879);
        internal static string ByBlockLineTypeName = ResourceStrings2.GetString(-923299890);

        public CadSymbolTableGroupCodes CadSymbolTableGroupCodes
        {
            get { return this.symbolTableGroupCodes; }
            set { this.symbolTableGroupCodes = value; }
        }

        /// <summary>
        /// This is a live view, so later changes show up in it. Changing the dictionary while
        /// enumerating the view throws.
        /// </summary>
        public System.Collections.Generic.ICollection<string> KeysTyped
		{
			get
			{
                return this.lineTypes.Keys;
            }
		}

        public System.Collections.Generic.ICollection<CadLineTypeTableObject> ValuesTyped
		{
			get
			{
				return this.lineTypes.Values;
			}
		}

        #region IDictionary<string,ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject> Members
        /// <summary>
        /// Get throws KeyNotFoundException for a missing name. Set adds the entry or replaces it.
        /// </summary>
        public CadLineTypeTableObject this[string key]
		{
            get
            {
                return this.lineTypes[key];
            }
            set
            {
                this.lineTypes[key] = value;
            }
        }

        /// <summary>
        /// Throws ArgumentException on a duplicate name and ArgumentNullException on a null name.
        /// </summary>
        public void Add(string key, CadLineTypeTableObject value)
        {
            this.lineTypes.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return this.lineTypes.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return this.lineTypes.Remove(key);
        }

        /// <summary>
        /// Use this instead of the indexer to look up a name that may be absent without an
        /// exception.
        /// </summary>
        public bool TryGetValue(string key, out CadLineTypeTableObject value)
        {
            return this.lineTypes.TryGetValue(key, out value);
        }
        #endregion

        /// <summary>
        /// Returns a copy of Line dictionary
        /// </summary>
        /// <returns>Line dictionary copy</returns>
        public object Clone()
        {
            string key;

            var outLineTypes = new CadLineTypesDictionary();

            // The copy shares the line type objects. Only the dictionary and the group codes are
            // new.
            foreach (var item in this.lineTypes.Keys)
            {
                key = item;
                outLineTypes.Add(key, this.lineTypes[key]);
            }
            // The clone gets its own group codes object, so changing it leaves the source
            // unchanged.
            outLineTypes.CadSymbolTableGroupCodes = (CadSymbolTableGroupCodes)this.symbolTableGroupCodes.Clone();
            return outLineTypes;
        }
    }
}
