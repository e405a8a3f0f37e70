/*
 * Stores one untyped object per vUj key in a dictionary created by the constructor. The indexer
 * setter adds a missing key or replaces an existing value, while Add throws an ArgumentException
 * on a duplicate key. TryGetValue casts the stored object to the requested type. Clone makes a
 * shallow copy: the new instance holds the same value references.
 */
using System;

namespace ZenbeMex.Drawing
{
    internal class ChartDataSources
    {
        public ChartDataSources()
        {
            mSources = new System.Collections.Generic.Dictionary<vUj, object>();
        }

        public int Count()
        {
            return mSources.Count;
        }

        public System.Collections.Generic.IEnumerable<vUj> Types()
        {
            return mSources.Keys;
        }

        [System.Runtime.CompilerServices.IndexerName("Item")]
        public object this[vUj dataType]
        {
            // Reading a key that was never stored throws KeyNotFoundException; call IsExist or
            // TryGetValue first.
            get { return mSources[dataType]; }
            set
            {
                if (IsExist(dataType))
                    mSources[dataType] = value;
                else
                    Add(dataType, value);
            }
        }

        public void Add(vUj dataType, object v)
        {
            mSources.Add(dataType, v);
        }

        public bool IsExist(vUj dataType)
        {
            return mSources.ContainsKey(dataType);
        }

        public void Remove(vUj dataType)
        {
            if (IsExist(dataType))
            {
                mSources.Remove(dataType);
                return;
            }
            // A missing key is an error here, unlike Dictionary.Remove, which would just return
            // false.
            throw new ArgumentException("dataType");
        }

        public bool TryGetValue<T>(vUj dataType, out T value)
        {
            object result;
            if (mSources.TryGetValue(dataType, out result))
            {
                // If the stored object is not a T, this cast throws InvalidCastException instead
                // of returning false.
                value = (T)result;
                return true;
            }

            value = default(T);
            return false;
        }

        public ChartDataSources Clone()
        {
            ChartDataSources s = new ChartDataSources();
            foreach (System.Collections.Generic.KeyValuePair<vUj, object> kvp in mSources)
                s.mSources.Add(kvp.Key, kvp.Value);
            return s;
        }

        private readonly System.Collections.Generic.Dictionary<vUj, object> mSources;
    }
}
