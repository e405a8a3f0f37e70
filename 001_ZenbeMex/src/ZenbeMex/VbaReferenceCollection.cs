namespace ZenbeMex {
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Represents the collection of references of VBA project.
    /// </summary>
    public sealed class VbaReferenceCollection : IEnumerable<VbaReference>, IEnumerable {
        /// <summary>
        /// Initializes a new instance of the VbaReferenceCollection class.
        /// </summary>
        internal VbaReferenceCollection(VbaProject project) {
            this.project = project;
        }

        /// <summary>
        /// Removes the reference from the collection.
        /// </summary>
        public void Remove(VbaReference item) {
            // Removing a reference clears the project's cached storage and signature, so the next
            // save rebuilds it. Removing an item that is not present still invalidates the
            // storage.
            this._references.Remove(item);
            this.project.InvalidateStorage();
        }

        /// <summary>
        /// Removes the reference at the specified index.
        /// </summary>
        public void RemoveAt(int index) {
            this._references.RemoveAt(index);
            this.project.InvalidateStorage();
        }

        /// <summary>
        /// Adds a reference to the collection.
        /// </summary>
        internal void Add(VbaReference item) {
            // Add does not invalidate the storage, because it is used while loading and cloning,
            // when the storage must stay intact.
            this._references.Add(item);
        }

        /// <summary>
        /// Creates a copy of this collection with copies of its references.
        /// </summary>
        internal VbaReferenceCollection Clone() {
            // The clone keeps pointing at the source project. Because of this, Remove on the
            // cloned collection invalidates the original project's storage, not the clone's.
            VbaReferenceCollection result = new VbaReferenceCollection(this.project);
            foreach (VbaReference item in this._references) {
                result.Add(item.Clone());
            }
            return result;
        }

        System.Collections.Generic.IEnumerator<VbaReference> System.Collections.Generic.IEnumerable<VbaReference>.GetEnumerator() {
            return this._references.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this._references.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of references in the collection.
        /// </summary>
        public int Count {
            get { return this._references.Count; }
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        public VbaReference this[int index] {
            get { return this._references[index]; }
        }

        /// <summary>
        /// A list of references in the collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<VbaReference> _references = new List<VbaReference>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [cdr]
        private readonly VbaProject project;
    }
}
