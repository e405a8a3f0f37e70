/*
 * Keeps a project's VBA modules in a list for insertion-order enumeration and counting, plus a
 * name-keyed chw map used to refuse duplicate names. AddModule validates a module, binds it to the
 * owning project, then updates both stores; CloneForProject builds its copy through AddModule.
 */
namespace ZenbeMex {
    public sealed partial class VbaModuleCollection : System.Collections.Generic.IEnumerable<VbaModule>, System.Collections.IEnumerable {
        internal VbaModuleCollection(VbaProject project) {
            axrl = new System.Collections.Generic.List<VbaModule>();
            axrm = new chw<VbaModule>();
            axrn = project;
        }
        public int Count {
            get {
                return axrl.Count;
            }
        }
        internal VbaModuleCollection CloneForProject(VbaProject project) {
            VbaModuleCollection clone = new VbaModuleCollection(project);
            foreach (VbaModule module in axrl) {
                // Each clone goes through AddModule, so it is checked again and bound to the new
                // project.
                clone.AddModule(module.Clone());
            }
            return clone;
        }
        internal void AddModule(VbaModule module) {
            // Both checks run before any change, so a rejected module leaves the list and map
            // untouched.
            if (!fjt.akuo(module.Name)) {
                throw new System.ArgumentException(fnm.almf(634326101));
            }
            if (axrm.ContainsKey(module.Name)) {
                throw new System.ArgumentException(fnm.almf(634326157));
            }
            module.axrk(axrn);
            axrl.Add(module);
            axrm.Add(module.Name, module);
        }
        System.Collections.Generic.IEnumerator<VbaModule> System.Collections.Generic.IEnumerable<VbaModule>.GetEnumerator() {
            return axrl.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return axrl.GetEnumerator();
        }
    }
}
