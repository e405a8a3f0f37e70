/*
 * Resolves a field's runs, node range or list result from layout data that the field's document
 * holds for a field start. CreateContext bundles that layout with the start, the field and the
 * document in a FieldContext, which each helper then passes to wgc or reads from. When no usable
 * layout exists, GetRunsFromStart returns an empty list, while GetFieldRange and GetFieldResult
 * return null.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal static partial class FieldHelper
{
	private sealed partial class FieldContext : IParameterSource
	{
		private readonly rzr layoutInfo;

		private readonly Document document;

		private readonly FieldStart fieldStart;

		private readonly Field field;

		internal FieldContext(rzr layout, FieldStart start, Field ownerField, Document ownerDocument)
		{
			layoutInfo = layout;
			fieldStart = start;
			field = ownerField;
			document = ownerDocument;
		}
	}

	internal static bool IsListField(FieldType type)
	{
		if (type == FieldType.FieldAutoNumOutline || type == FieldType.FieldAutoNumLegal || type == FieldType.FieldAutoNum || type == FieldType.FieldListNum)
		{
			return true;
		}
		return false;
	}

	internal static char GetFirstCharOrDot(string text)
	{
		// When StringHelper.dwlf is false the result is '.'; otherwise text[0] is read, so the
		// text must be non-empty whenever dwlf accepts it.
		if (!StringHelper.dwlf(text))
		{
			return '.';
		}
		return text[0];
	}

	internal static IList<Run> GetFieldRuns(Field field)
	{
		return GetRunsFromStart(field.Start, field);
	}

	public static IList<Run> GetRunsFromStart(FieldStart start, Field field)
	{
		FieldContext context = CreateContext(start, field);
		if (context == null)
		{
			return new List<Run>();
		}
		return wgc.eszo(context.ampy().dvub(), context.ampz(), context, context.ampx());
	}

	internal static NodeRange GetFieldRange(Field field)
	{
		FieldContext context = CreateContext(field.Start, field);
		if (context == null)
		{
			return null;
		}
		return wgc.eszp(context.ampy().dvub(), context.ampz(), context, context.ampx());
	}

	internal static ListTextBuilder GetFieldResult(Field field)
	{
		FieldContext context = CreateContext(field.Start, field);
		if (context == null)
		{
			return null;
		}
		return context.ampy().dvuf();
	}

	/// <summary>
	/// The layout lookup uses start, which GetRunsFromStart may pass separately from field.Start; a
	/// null layout, or one whose dvuc() is false, gives no context.
	/// </summary>
	private static FieldContext CreateContext(FieldStart start, Field field)
	{
		Document document = field.ffcy();
		rzr layout = document.fdbr(start);
		if (layout == null || !layout.dvuc())
		{
			return null;
		}
		return new FieldContext(layout, start, field, document);
	}
}
