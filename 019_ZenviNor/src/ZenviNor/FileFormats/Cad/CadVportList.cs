using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadTables;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Cad Vports List
    /// </summary>
    [ComVisible(false)]
    public class CadVportList : NonGenericList, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// Typed alias of the base list, so items added through it are the same items the base
        /// class exposes.
        /// </summary>
        private readonly List<CadVportTableObject> vports;
        private CadSymbolTableGroupCodes cadSymbolTableGroupCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadVportList"/> class.
        /// </summary>
        public CadVportList()
            : base(new List<CadVportTableObject>())
        {
            // The cast expects this.list to be the List<CadVportTableObject> passed to the base
            // constructor; anything else throws InvalidCastException.
            this.vports = (List<CadVportTableObject>)this.list;
            this.cadSymbolTableGroupCodes = new CadSymbolTableGroupCodes();
        }
        /// <summary>
        /// Creates a copy of this list.
        /// </summary>
        /// <see cref="ICloneable.Clone"/>
        public object Clone()
        {
            // Shallow copy: the clone gets its own list holding the same viewport objects, while
            // the group codes are copied through their Clone, so a null value here throws.
            var ret = new CadVportList();
            ret.AddRange(this.vports.ToArray());
            ret.cadSymbolTableGroupCodes = (CadSymbolTableGroupCodes)this.cadSymbolTableGroupCodes.Clone();
            return ret;
        }
        /// <summary>
        /// Adds the specified objects to the list.
        /// </summary>
        public void AddRange(CadVportTableObject[] objects)
        {
            // A null array throws ArgumentNullException; null items and duplicates are stored as
            // given.
            this.vports.AddRange(objects);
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
    }
}
