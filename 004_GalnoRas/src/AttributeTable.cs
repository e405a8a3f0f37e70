/*
 * Keeps an attribute table with its annotation wrapper and a flag, built either fresh or from a
 * saved TableState. TableState keeps the item table it is given and copies the annotation entries.
 */
using System;
using System.Collections;

internal sealed partial class AttributeTable : IPropertyContainer
{
    private readonly IDictionary items;
    private readonly AttributeTable.TableWrapper annotations;
    private readonly Boolean flag;
    /// <summary>
    /// Starts with an empty Hashtable and a wrapper that refers back to this table.
    /// </summary>
    internal AttributeTable(Boolean value) {
        this.items = new Hashtable();
        this.annotations = new AttributeTable.TableWrapper(this);
        this.flag = value;
    }
    internal AttributeTable(Object state) {
        // The state must be a TableState; any other object makes the as-cast yield null, and the
        // next call throws NullReferenceException.
        AttributeTable.TableState tableState = state as AttributeTable.TableState;
        this.items = tableState.GetItems();
        this.annotations = new AttributeTable.TableWrapper(this, tableState.GetAnnotations());
        this.flag = tableState.GetFlag();
    }
    private sealed partial class TableWrapper : IAnnotationCollection {
        private readonly IPropertyContainer owner;
        private readonly IDictionary values;
        internal TableWrapper(IPropertyContainer container, IDictionary dictionary) {
            this.owner = container;
            this.values = dictionary;
        }
    }
    private sealed partial class TableState {
        private readonly IDictionary items;
        private readonly IDictionary annotations;
        private readonly Boolean flag;
        internal TableState(Boolean value, IDictionary itemTable, IDictionary annotationTable) {
            this.items = itemTable;
            // Only annotations are copied, shallowly, into a new Hashtable, so later changes to
            // the source annotations don't reach this state.
            this.annotations = new Hashtable(annotationTable);
            this.flag = value;
        }
    }
}
