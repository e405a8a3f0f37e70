/*
 * Fetches the EditableRangeStart at the given index through the binding context and passes it to
 * cuvs().
 */
using ZenbeMex;

internal sealed class EditableRangeStartWriter : NodeWalker
{
    public EditableRangeStartWriter() : base()
    {
    }

    protected override void ProcessNode(BindingContext context, int index)
    {
        EditableRangeStart node = context.brte().csdk().aakz(index);
        context.clry().cuvs(node);
    }
}
