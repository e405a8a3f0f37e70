/*
 * Keeps custom properties in insertion order with unique names, updating an existing entry instead
 * of adding a duplicate. Lookups by name scan the list linearly.
 */
using System.Collections;

namespace Aspose.Cells.GridDesktop
{
    public class CustomPropertyCollection : CollectionBase
    {
        /// <summary>
        /// Returns the entry's index. An existing name keeps its slot and takes the new value; for
        /// example, adding "a" again after "a","b" returns 0 and Count stays 2.
        /// </summary>
        public int Add(string name, string value)
        {
            int i;
            for (i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    this[i].StringValue = value;
                    return i;
                }
            }
            CustomProperty txt = new CustomProperty();
            txt.Name = name;
            txt.StringValue = value;
            InnerList.Add(txt);
            return InnerList.Count - 1;
        }
        public CustomProperty this[int index]
        {
            get { return ((CustomProperty)(this.InnerList[index])); }
        }

        /// <summary>
        /// Returns the first entry whose name matches exactly and case-sensitively, or null when
        /// none matches.
        /// </summary>
        public CustomProperty this[string name]
        {
            get 
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }
                return null;
            }
           
        }
    }
}
