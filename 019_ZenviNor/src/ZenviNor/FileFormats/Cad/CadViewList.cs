using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadTables;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Cad Views List
    /// </summary>
    [ComVisible(false)]
    public class CadViewList : NonGenericList, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// Typed alias of the base list, so items added through it are the same items the base
        /// class exposes.
        /// </summary>
        private readonly List<CadViewTableObject> views;
        private CadSymbolTableGroupCodes cadSymbolTableGroupCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadViewList"/> class.
        /// </summary>
        public CadViewList()
            : base(new List<CadViewTableObject>())
        {
            // The cast expects this.list to be the List<CadViewTableObject> passed to the base
            // constructor; anything else throws InvalidCastException.
            this.views = (List<CadViewTableObject>)this.list;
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
            // Shallow copy: the clone gets its own list holding the same view objects, while the
            // group codes are copied through their Clone, so a null value here throws.
            var ret = new CadViewList();
            ret.AddRange(this.views.ToArray());
            ret.cadSymbolTableGroupCodes = (CadSymbolTableGroupCodes)this.cadSymbolTableGroupCodes.Clone();
            return ret;
        }
        /// <summary>
        /// Adds the specified objects to the list.
        /// </summary>
        public void AddRange(CadViewTableObject[] objects)
        {
            // A null array throws ArgumentNullException; null items and duplicates are stored as
            // given.
            this.views.AddRange(objects);
        }
    }
}
