/*
 * Holds XmpPackage objects in a list that Json.NET serializes, merging any package whose namespace
 * URI is already held, ignoring case, into the existing one instead of storing a second.
 * GetPackage does that lookup for Add, and Clone rebuilds the collection through Add.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SelneNo.Xmp
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class XmpPackageBaseCollection : IEnumerable<XmpPackage>
    {
        /// <summary>
        /// The class opts in, so only this list is serialized.
        /// </summary>
        [JsonProperty]
		private List<XmpPackage> list;

        [JsonConstructor]
        public XmpPackageBaseCollection()
        {
            this.list = new List<XmpPackage>();
        }

        public int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        public void Add(XmpPackage package)
        {
            XmpPackage packageMain = this.GetPackage(package.NamespaceUri);
            if (packageMain != null)
            {
                foreach (KeyValuePair<string, object> kvp in package)
                {
                    object value = kvp.Value;
                    // Cloneable values are copied so the held package does not share them with the
                    // caller's package.
                    var cloneableValue = value as ICloneable;
                    if(cloneableValue != null)
                    {
                        value = cloneableValue.Clone();
                    }
                    packageMain.AddValue(kvp.Key, value);
                }
            }
            else
            {
                this.list.Add(package);
            }
        }

        public void Remove(XmpPackage package)
        {
            this.list.Remove(package);
        }

        public XmpPackage[] GetPackages()
        {
            // Returns a new array, so changing it leaves the list alone, though its packages are
            // the same objects.
            return this.list.ToArray();
        }

        public XmpPackage GetPackage(string namespaceUri)
        {
            foreach (XmpPackage package in this.list)
            {
                // The first match in insertion order is returned, and null when none matches.
                if (package.NamespaceUri.Equals(namespaceUri, StringComparison.OrdinalIgnoreCase))
                {
                    return package;
                }
            }
            return null;
        }

        public void Clear()
        {
            this.list.Clear();
        }

        IEnumerator<XmpPackage> IEnumerable<XmpPackage>.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        internal XmpPackageBaseCollection Clone()
        {
            XmpPackage package = null;
            XmpPackageBaseCollection cloned = new XmpPackageBaseCollection();

            foreach (XmpPackage xmpPackage in this)
            {
                package = xmpPackage;
                // Because copies go through Add, they follow the same merge rule.
                cloned.Add(package == null ? null : package.Clone());
            }
            return cloned;
        }
    }
}
