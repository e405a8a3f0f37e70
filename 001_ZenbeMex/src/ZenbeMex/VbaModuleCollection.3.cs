using System.Collections;
using System.Collections.Generic;

namespace ZenbeMex
{
    /// <summary>
    /// Represents a collection of VBA modules ordered as they are stored in a macro file.
    /// </summary>
    public sealed class VbaModuleCollection : IEnumerable<VbaModule>, IEnumerable
    {
        private readonly List<VbaModule> mModules;

        public VbaModuleCollection()
        {
            mModules = new List<VbaModule>();
        }

        /// <summary>
        /// Gets a VBA module by its index.
        /// </summary>
        public VbaModule this[int index] => mModules[index];

        /// <summary>
        /// Gets the number of modules in the collection.
        /// </summary>
        internal int GetCount()
        {
            return mModules.Count;
        }

        /// <summary>
        /// Appends at the end, so position follows the order modules are added, matching storage
        /// order in the macro file.
        /// </summary>
        internal void AddModule(VbaModule item)
        {
            mModules.Add(item);
        }

        /// <summary>
        /// The list's enumerator throws if modules are added while it is running.
        /// </summary>
        System.Collections.Generic.IEnumerator<VbaModule> IEnumerable<VbaModule>.GetEnumerator()
        {
            return mModules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mModules.GetEnumerator();
        }
    }
}
