using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Represents CAD layout dictionary, where LayoutName is  as key and <see cref="CadLayout"/> as content
    /// A <see cref="CadLayoutDictionary" /> object is read-only. You can not add,
    /// remove, or replace elements of the collection after you instantiate the object.
    /// </summary>
    [ComVisible(false)]
    public partial class CadLayoutDictionary : ReadOnlyDictionary<string, CadLayout>, ICloneable
    {
        /// <summary>
        /// Name of the model space layout
        /// </summary>
        public const string ModelSpaceName = "Model";

        /// <summary>
        /// Add new layout to dictionary
        /// Sometimes AutoCAD permits equivalent Layout naming. For example: "MODEL" and "Model"
        /// </summary>
        /// <param name="name">Layout name</param>
        /// <param name="layout">Layout object</param>
        internal void AddLayout(string name, CadLayout layout)
        {
            // Null or empty names are ignored. A duplicate name throws ArgumentException from
            // Dictionary.Add.
            if (!string.IsNullOrEmpty(name))
            {
                this.Dictionary.Add(name, layout);
            }
        }

        /// <summary>
        /// Sets a layout by specified name
        /// </summary>
        /// <param name="name">Name of the layout</param>
        /// <param name="layout">Layout object</param>
        internal void ReplaceLayout(string name, CadLayout layout)
        {
            // Adds the entry when the name is absent, and overwrites it otherwise.
            this.Dictionary[name] = layout;
        }

        /// <summary>
        /// Removes layout by specified name
        /// </summary>
        /// <param name="name">Name of the layout</param>
        /// <returns>Method result</returns>
        internal bool RemoveLayout(string name)
        {
            // Returns false when no layout has that name.
            return this.Dictionary.Remove(name);
        }

        /// <summary>
        /// Returns a copy of a sequence
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            string key;

            // The copy shares the CadLayout objects. An entry with an empty name, which
            // ReplaceLayout allows, is dropped because AddLayout skips it.
            var outLayouts = new CadLayoutDictionary();

            foreach (var item in Keys)
            {
                key = item;
                outLayouts.AddLayout(key, this[key]);
            }

            return outLayouts;
        }
    }
}
