/*
 * Replaces the inherited context with the options entry stored under its integer id, cast to
 * PointLabelWriter; without that key, context stays unchanged.
 */
using System.Collections;

internal sealed class IdentifiedResourceBinder : DictionaryBackedNode {
    private readonly int id;
    public IdentifiedResourceBinder(int resourceId) {
        id = resourceId;
    }
    internal override void ApplyOptions(IDictionary options) {
        if (options.Contains(id)) {
            context = (PointLabelWriter)options[id];
        }
    }
}
