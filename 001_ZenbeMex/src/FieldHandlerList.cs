/*
 * Holds field handlers and asks them, in the order they were added, to resolve a field. The
 * backing list exists only while it holds at least one handler. Add creates it, Remove drops it
 * after the last handler goes, and every lookup or enumeration treats a null list as empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Fields;

internal sealed class FieldHandlerList : IEnumerable<FieldHandler> {
    public FieldHandlerList() {
    }

    internal void Add(FieldHandler handler) {
        if (!this.HasItems()) {
            this.handlers = new List<FieldHandler>();
        }
        this.handlers.Add(handler);
    }

    internal void Remove(FieldHandler handler) {
        if (!this.HasItems()) {
            return;
        }
        // List.Remove takes out only the first match, so a handler added twice stays registered
        // once.
        this.handlers.Remove(handler);
        if (this.handlers.Count == 0) {
            this.handlers = null;
        }
    }

    internal FieldResult FindHandler(Field field) {
        if (!this.HasItems()) {
            return null;
        }
        // The first handler with a non-null result wins and later ones are skipped, so the order
        // of adding sets priority.
        foreach (FieldHandler current in this.handlers) {
            FieldResult result = current.GetResult(field);
            if (result != null) {
                return result;
            }
        }
        return null;
    }

    internal object FindValue(Field field) {
        if (!this.HasItems()) {
            return null;
        }
        foreach (FieldHandler current in this.handlers) {
            object value = current.GetValue(field);
            if (value != null) {
                return value;
            }
        }
        return null;
    }

    public IEnumerator<FieldHandler> GetEnumerator() {
        if (!this.HasItems()) {
            // An empty enumerator is returned instead of null, so a foreach over a fresh list just
            // runs zero times.
            return EmptyEnumerators<FieldHandler>.Create();
        }
        IEnumerator<FieldHandler> enumerator = this.handlers.GetEnumerator();
        return enumerator;
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return this.GetEnumerator();
    }

    private bool HasItems() {
        return this.handlers != null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<FieldHandler> handlers;
}
