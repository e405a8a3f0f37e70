/*
 * Field handler that resolves the editable range end with the given id through the context and
 * passes it to context.afeu().adwh.
 */
using ZenbeMex;

internal sealed class EditableRangeEndWriter : FieldHandlerBase3
{
    public EditableRangeEndWriter()
    {
    }

    protected override void adpv(FieldContext context, int id)
    {
        EditableRangeEnd rangeEnd = context.exul().agqb().bclw(id);
        context.afeu().adwh(rangeEnd);
    }
}
