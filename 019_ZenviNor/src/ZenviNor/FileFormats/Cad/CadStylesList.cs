using ZenviNor.FileFormats.Cad.CadTables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Represents list of *style objects.
    /// </summary>
    [ComVisible(false)]
    public class CadStylesList : NonGenericList, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// This is the same list instance that was handed to the base class, so adding here is seen
        /// through the base list.
        /// </summary>
        private readonly List<CadStyleTableObject> styles;
        private CadApplicationCodesContainer _applicationCodesContainer;
        private CadSymbolTableGroupCodes _cadSymbolTableGroupCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadStylesList"/> class.
        /// </summary>
        public CadStylesList()
            : base(new List<CadStyleTableObject>())
        {
            // The cast always succeeds because the constructor passes a List<CadStyleTableObject>
            // to the base.
            styles = (List<CadStyleTableObject>)list;
            _applicationCodesContainer = new CadApplicationCodesContainer();
            _cadSymbolTableGroupCodes = new CadSymbolTableGroupCodes();
        }

        /// <summary>
        /// Gets or sets the cad symbol table group codes.
        /// </summary>
        /// <value>The cad symbol table group codes.</value>
        public CadSymbolTableGroupCodes CadSymbolTableGroupCodes
        {
            get { return _cadSymbolTableGroupCodes; }
            set { _cadSymbolTableGroupCodes = value; }
        }

        /// <summary>
        /// Gets or sets the application codes container.
        /// </summary>
        /// <value>The application codes container.</value>
        public CadApplicationCodesContainer ApplicationCodesContainer
        {
            get { return _applicationCodesContainer; }
            set { _applicationCodesContainer = value; }
        }

        /// <summary>
        /// Adds the specified objects to the collection.
        /// </summary>
        /// <param name="objects">The objects.</param>
        public void AddRange(CadStyleTableObject[] objects)
        {
            // List.AddRange throws ArgumentNullException for a null array. Null elements inside
            // the array are added as they are.
            styles.AddRange(objects);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone gets a new list, but the style objects themselves are shared with this
            // instance, not copied.
            var c = new CadStylesList();
            c.AddRange(styles.ToArray());
            // Group codes are deep-copied through their own Clone. This throws if the property was
            // set to null.
            c.CadSymbolTableGroupCodes = (CadSymbolTableGroupCodes)this.CadSymbolTableGroupCodes.Clone();
            // The application codes are rebuilt per key, so adding or removing entries in the
            // clone's lists does not affect this instance.
            foreach (string item in this.ApplicationCodesContainer.Codes.Keys)
            {
                if (!c.ApplicationCodesContainer.Codes.ContainsKey(item))
                {
                    c.ApplicationCodesContainer.Codes.Add(item, new List<CadApplicationCodes>());
                }
                foreach (CadApplicationCodes app in this.ApplicationCodesContainer.Codes[item])
                {
                    // Each CadApplicationCodes is recreated from its name, but the entries of
                    // CodesList are added as they are, not cloned.
                    var ca = new CadApplicationCodes(app.Name);
                    foreach (var item2 in app.CodesList)
                    {
                        ca.CodesList.Add(item2);
                    }

                    c.ApplicationCodesContainer.Codes[item].Add(ca);
                }
            }
            return c;
        }
    }
}
