/*
 * Resolves a field's reference to a named bookmark into a field result.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldValueEvaluator : IElementMapper
{
	private readonly FieldInfo fieldInfo;

	private readonly string bookmarkName;

	internal FieldValueEvaluator(FieldInfo fieldInfo, string bookmarkName)
	{
		this.fieldInfo = fieldInfo;
		this.bookmarkName = bookmarkName;
	}

	FieldResult IElementMapper.Evaluate(FieldContext context)
	{
		// A missing bookmark gives a TextAnnotation built from the bookmark name; note that the
		// bookmark is looked up again on the next line.
		if (FindBookmark() == null)
		{
			return TextAnnotation.FromUpper(bookmarkName);
		}
		string text = FindBookmark().GetText(true);
		// Text that parses as a number is returned as a number at once.
		MeasureContext number = ValueParser.ParseNumber(fieldInfo, text);
		if (number != null)
		{
			return number;
		}
		// For formula fields, text that is not numeric counts as 0.0; other field types get the
		// text wrapped in a NamedFieldEvaluator.
		if (fieldInfo.GetField().Type == FieldType.FieldFormula)
		{
			return new MeasureContext(0.0);
		}
		return new NamedFieldEvaluator(text);
	}

	private Bookmark FindBookmark()
	{
		return FieldTypes.FindFieldBookmark(fieldInfo.GetField(), bookmarkName);
	}
}
