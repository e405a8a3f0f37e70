/*
 * For each index the walk visits, fetches the EditableRangeEnd at that index through the binding
 * context and passes it to cuvs.
 */
using ZenbeMex;

internal sealed class EditableRangeEndInserter : NodeWalker {
    public EditableRangeEndInserter() {}

    protected override void ProcessNode(BindingContext context, int index) {
        EditableRangeEnd editableRangeEnd = context.brte().csdl().aakz(index);

        context.clry().cuvs(editableRangeEnd);
    }
}
