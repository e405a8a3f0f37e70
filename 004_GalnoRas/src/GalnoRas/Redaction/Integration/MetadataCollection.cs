using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration
{
    /// <summary>
    ///     Represents collection of metadata properties
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class MetadataCollection : Dictionary<string, MetadataItem>
    {

        /// <summary>
        /// Adds range of <see cref="MetadataItem"/> to this <see cref="Dictionary{TKey,TValue}"/>
        /// </summary>
        /// <param name="items">Items to add</param>
        public void AddRange(MetadataCollection items)
        {
            foreach (var item in items.Keys)
            {
                // Add throws ArgumentException on a key already present. Items added before the
                // duplicate stay in this collection.
                Add(item, items[item]);
            }
        }
    }
}
