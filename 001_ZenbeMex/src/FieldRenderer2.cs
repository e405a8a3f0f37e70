/*
 * Field result whose RenderContent does nothing, so the field renders no content.
 */
using ZenbeMex.Fields;

internal sealed class FieldRenderer2 : FieldResult2
{
	internal FieldRenderer2(Field field)
		: base(field)
	{
	}

	internal override void RenderContent()
	{
	}
}
