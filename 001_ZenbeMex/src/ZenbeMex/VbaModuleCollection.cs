namespace ZenbeMex
{
    /// <summary>
    /// Represents a collection of the VbaModule objects.
    /// </summary>
    public sealed partial class VbaModuleCollection : System.Collections.Generic.IEnumerable<ZenbeMex.VbaModule>, System.Collections.IEnumerable
    {
        internal VbaModuleCollection(VbaProject vbaProject)
        {
            modules = new System.Collections.Generic.List<VbaModule>();
            moduleIndex = new ModuleIndex<VbaModule>();
            project = vbaProject;
        }
        /// <summary>
        /// Adds a <see cref="ZenbeMex.VbaModule"/> object to this collection.
        ///  </summary>
        ///  <param name="vbaModule">A <see cref="ZenbeMex.VbaModule"/> object to add to the collection.</param>
        public void Add(VbaModule vbaModule)
        {
            // Validation and duplicate checks run in InsertModule before the project is told of
            // the change.
            InsertModule(vbaModule);
            project.OnModulesChanged();
        }
        /// <summary>
        /// Provides access to the individual VbaModule objects by specifying an index.
        /// Uses zero-based indexing.
        /// </summary>
        public VbaModule this[int index]
        {
            get
            {
                return modules[index];
            }
        }
        /// <summary>
        /// Provides access to an individual VbaModule objects by specifying the module name.
        /// </summary>
        /// <value>The module name.</value>
        /// <returns>A reference to a <see cref="ZenbeMex.VbaModule"/> object or null.</returns>
        public VbaModule this[string name]
        {
            get
            {
                // Returns null when no module has this name, rather than throwing.
                return CollectionHelper.GetValueOrDefault<VbaModule>(moduleIndex, name);
            }
        }
        /// <summary>
        /// Returns the number of VBA modules in the collection.
        /// </summary>
        /// <returns>The number of objects in collection.</returns>
        public int Count
        {
            get
            {
                return modules.Count;
            }
        }
        /// <summary>
        /// Removes VbaModule from this collection.
        /// </summary>
        /// <param name="module">The VbaModule to remove.</param>
        public void Remove(VbaModule module)
        {
            if (module == null)
            {
                // Rejected up front, before the list is searched.
                throw new System.ArgumentNullException(MessageResources.GetString(-2030303140));
            }
            // A module not in this collection is ignored silently, so removing it twice does no
            // harm.
            if (modules.IndexOf(module) >= 0)
            {
                // The name index and the list must be updated together to stay in step.
                moduleIndex.Remove(module.Name);
                modules.Remove(module);
                project.OnModulesChanged();
            }
        }
        internal void Clear()
        {
            moduleIndex.Clear();
            modules.Clear();
        }
        /// <summary>
        /// Clones use InsertModule directly, so the new project is not notified while the copy is
        /// built.
        /// </summary>
        internal VbaModuleCollection Clone(VbaProject vbaProject)
        {
            VbaModuleCollection clone = new VbaModuleCollection(vbaProject);
            foreach (ZenbeMex.VbaModule module in modules)
            {
                clone.InsertModule(module.Clone());
            }
            return clone;
        }
        internal void InsertModule(VbaModule module)
        {
            if (!NameValidator.IsValidName(module.Name))
            {
                throw new System.ArgumentException(MessageResources.GetString(-2030303156));
            }
            // Names must be unique; the index lookup enforces this before anything is added.
            if (moduleIndex.ContainsKey(module.Name))
            {
                throw new System.ArgumentException(MessageResources.GetString(-2030303100));
            }
            // The module's project is set before it is stored, so only validated modules are
            // reassigned.
            module.SetProject(project);
            modules.Add(module);
            moduleIndex.Add(module.Name, module);
        }
        System.Collections.Generic.IEnumerator<VbaModule> System.Collections.Generic.IEnumerable<VbaModule>.GetEnumerator()
        {
            return modules.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return modules.GetEnumerator();
        }
    }
}
