/*
 * Wraps data readers, text sources and module lists so callers can walk them with foreach.
 * DataReaderEnumerator is its own enumerable: each MoveNext advances the wrapped reader, and
 * Current hands back that same reader positioned on the new row. The nested text-source sequences
 * keep their source, and each of their enumerators calls GetItems on that source when it is
 * constructed. VbaModuleCollection keeps an ordered list and a name index in step. Public Add and
 * Remove notify the owning project, while AddModule, ClearModules and CloneFor do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
internal sealed partial class DataReaderEnumerator : System.Collections.IEnumerable, System.Collections.IEnumerator {
    internal DataReaderEnumerator (System.Data.IDataReader x) {
        this.reader = x;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () {
        // Returns itself rather than a new enumerator, so a second foreach continues from the
        // reader's current row instead of starting over.
        return this;
    }
    bool System.Collections.IEnumerator.MoveNext () {
        // Each call moves the reader one row forward; false from Read ends the enumeration.
        return this.reader.Read ();
    }
    void System.Collections.IEnumerator.Reset () {
        // Read only moves forward and the reader keeps no copy of earlier rows, so rewinding is
        // impossible.
        throw new System.NotSupportedException ();
    }
    object System.Collections.IEnumerator.Current {
        get {
            // The item is the live reader, not a copy of the row, so values taken from it change
            // after the next MoveNext.
            return this.reader;
        }
    }
}
internal sealed partial class ReaderTextSource {
    private sealed partial class NameSequence : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
        internal NameSequence (ReaderTextSource x) {
            this.source = x;
        }
        internal sealed partial class NameSequenceEnumerator : System.Collections.Generic.IEnumerator<string>, System.IDisposable, System.Collections.IEnumerator {
            internal NameSequenceEnumerator (ReaderTextSource x) {
                // Items are fetched when this enumerator is built, so each new enumerator calls
                // GetItems again.
                this.items = x.GetItems();
            }
        }
    }
    
    private sealed partial class ValueSequence : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
        internal ValueSequence (ReaderTextSource x) {
            this.source = x;
        }
        internal sealed partial class ValueSequenceEnumerator : System.Collections.Generic.IEnumerator<string>, System.IDisposable, System.Collections.IEnumerator {
            internal ValueSequenceEnumerator (ReaderTextSource x) {
                this.items = x.GetItems();
            }
        }
    }
}
internal sealed partial class ArrayTextSource {
    private sealed partial class ArraySequence : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
        internal ArraySequence (ArrayTextSource x) {
            this.source = x;
        }
        internal sealed partial class ArraySequenceEnumerator : System.Collections.Generic.IEnumerator<string>, System.IDisposable, System.Collections.IEnumerator {
            internal ArraySequenceEnumerator (ArrayTextSource x) {
                this.items = x.GetItems();
            }
        }
    }
}
internal sealed partial class StreamTextSource {
    private sealed partial class StreamSequence : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
        internal StreamSequence (StreamTextSource x) {
            this.source = x;
        }
        internal sealed partial class StreamSequenceEnumerator : System.Collections.Generic.IEnumerator<string>, System.IDisposable, System.Collections.IEnumerator {
            internal StreamSequenceEnumerator (StreamTextSource x) {
                this.items = x.GetItems();
            }
        }
    }
}
internal abstract partial class GrSequence : System.Collections.Generic.IEnumerable<SequenceItem>, System.Collections.IEnumerable {
    private sealed partial class GrSequenceEnumerator : System.Collections.Generic.IEnumerator<SequenceItem>, System.IDisposable, System.Collections.IEnumerator {
        internal GrSequenceEnumerator (GrSequence x) {
            this.source = x;
        }
        public void Dispose () {
        }
        public SequenceItem Current {
            get {
                // Reading Current while no item is set throws instead of returning null.
                if (this.current == null) {
                    throw new System.InvalidOperationException ();
                }
                return this.current;
            }
        }
    }
}
namespace ZenbeMex {
    public sealed partial class VbaModuleCollection : System.Collections.Generic.IEnumerable<VbaModule>, System.Collections.IEnumerable {
        internal VbaModuleCollection(VbaProject x) {
            this.modules = new System.Collections.Generic.List<VbaModule>();
            this.moduleIndex = new NameIndex<VbaModule>();
            this.project = x;
        }
        public void Add(VbaModule vbaModule) {
            // If AddModule throws on a bad or duplicate name, the project is not notified.
            this.AddModule(vbaModule);
            this.project.OnModulesChanged();
        }
        public VbaModule this[int index] {
            get {
                return this.modules[index];
            }
        }
        public VbaModule this[string name] {
            get {
                // Lookup by name goes through the name index, not a scan of the list.
                return LookupHelper.GetValueOrDefault<VbaModule>(this.moduleIndex, name);
            }
        }
        public int Count {
            get {
                return this.modules.Count;
            }
        }
        public void Remove(VbaModule module) {
            if (module == null) {
                throw new System.ArgumentNullException(ResourceText.GetText(634326053));
            }
            // Removing a module that is not in the list does nothing and sends no notification.
            if (this.modules.IndexOf(module) >= 0) {
                // The index entry and the list entry are removed together so the two structures
                // stay in step.
                this.moduleIndex.Remove(module.Name);
                this.modules.Remove(module);
                this.project.OnModulesChanged();
            }
        }
        internal void ClearModules() {
            // Unlike Remove, clearing does not call OnModulesChanged.
            this.moduleIndex.Clear();
            this.modules.Clear();
        }
        internal VbaModuleCollection CloneFor(VbaProject x) {
            VbaModuleCollection y = new VbaModuleCollection(x);
            // Modules are cloned in list order, and AddModule makes the new project x the owner of
            // each clone without notifying it.
            foreach (VbaModule by in this.modules) {
                y.AddModule(by.Clone());
            }
            return y;
        }
        internal void AddModule(VbaModule x) {
            // Both checks run before any state changes, so a failed add leaves the list, the index
            // and the module's owner untouched.
            if (!NameValidator.IsValidName(x.Name)) {
                throw new System.ArgumentException(ResourceText.GetText(634326101));
            }
            // Names must be unique: adding a second module with an existing name throws here.
            if (this.moduleIndex.ContainsKey(x.Name)) {
                throw new System.ArgumentException(ResourceText.GetText(634326157));
            }
            x.SetOwner(this.project);
            // The list gives the order used by the int indexer and by enumeration, while the index
            // serves lookups by name.
            this.modules.Add(x);
            this.moduleIndex.Add(x.Name, x);
        }
        System.Collections.Generic.IEnumerator<VbaModule> System.Collections.Generic.IEnumerable<VbaModule>.GetEnumerator() {
            // The list's own enumerator is returned, so changing the collection during a foreach
            // makes the next MoveNext throw InvalidOperationException.
            return (System.Collections.Generic.IEnumerator<VbaModule>)this.modules.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return (System.Collections.IEnumerator)this.modules.GetEnumerator();
        }
    }
}
