using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadTables;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Defines UCS list
    /// </summary>
    [ComVisible(false)]
    public class CadUcsList : NonGenericList, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// Typed alias of the base list, so items added through it are the same items the base
        /// class exposes.
        /// </summary>
        private readonly List<CadUcsTableObject> ucs;
        private CadSymbolTableGroupCodes cadSymbolTableGroupCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadUcsList"/> class.
        /// </summary>
        public CadUcsList()
            : base(new List<CadUcsTableObject>())
        {
            // The cast expects this.list to be the List<CadUcsTableObject> passed to the base
            // constructor; anything else throws InvalidCastException.
            this.ucs = (List<CadUcsTableObject>)this.list;
            this.cadSymbolTableGroupCodes = new CadSymbolTableGroupCodes();
        }

        /// <summary>
        /// Gets or sets the <see cref="CadSymbolTableGroupCodes"/> instance.
        /// </summary>
        /// <value>
        /// The <see cref="CadSymbolTableGroupCodes"/> instance.
        /// </value>
        public CadSymbolTableGroupCodes CadSymbolTableGroupCodes
        {
            get
            {
                return this.cadSymbolTableGroupCodes;
            }
            set
            {
                this.cadSymbolTableGroupCodes = value;
            }
        }
        /// <summary>
        /// Creates a copy of this list.
        /// </summary>
        /// <see cref="ICloneable.Clone"/>
        public object Clone()
        {
            // Shallow copy: the clone gets its own list holding the same table objects, while the
            // group codes are copied through their Clone, so a null value here throws.
            var ret = new CadUcsList();
            ret.AddRange(this.ucs.ToArray());
            ret.cadSymbolTableGroupCodes = (CadSymbolTableGroupCodes)this.cadSymbolTableGroupCodes.Clone();
            return ret;
        }
        /// <summary>
        /// Adds the specified objects to the list.
        /// </summary>
        public void AddRange(CadUcsTableObject[] objects)
        {
            // A null array throws ArgumentNullException; null items and duplicates are stored as
            // given.
            this.ucs.AddRange(objects);
        }
    }
}
