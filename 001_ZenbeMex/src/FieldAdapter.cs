/*
 * Adapts a Field to IInlineProvider. GetInline picks one inline node to stand for the field, and
 * GetPainter updates the field and then wraps its nodes in a painter that depends on the field
 * type.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldAdapter : IInlineProvider
{
	private readonly Field field;

	internal FieldAdapter(Field field)
	{
		this.field = field;
	}

	public Inline GetInline()
	{
		// The first Run among the result nodes wins; without one, the inline just before the field
		// start is used, and after that the field end.
		foreach (Node item in field.GetResultNodes())
		{
			if (item.NodeType == NodeType.Run)
			{
				return (Inline)item;
			}
		}
		Inline inline = field.Start.PreviousSibling as Inline;
		if (inline != null)
		{
			return inline;
		}
		return field.End;
	}

	public IPainter GetPainter()
	{
		// Update kind 0 gives no painter, and the field is then not updated at all.
		if (FieldRules.GetFieldUpdateKind(field.Type) == 0)
		{
			return null;
		}
		// The update runs before the start, separator and end nodes are read for the painter.
		field.EnsureUpdated(true);
		if (FieldRules.IsImportOrPicture(field.Type))
		{
			return new ShapeSizeCopier(field.GetStartNode());
		}
		return new ComplexFieldResult(field.GetStartNode(), field.GetSeparatorNode(), field.GetEndNode());
	}
}
