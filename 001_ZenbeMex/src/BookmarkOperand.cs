/*
 * Evaluates a bookmark reference inside a field formula. It finds the named bookmark for the
 * current field and reads its value, with fallbacks when no value can be read.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class BookmarkOperand : IFormulaOperand
{
    internal BookmarkOperand(ValueContext context, string bookmarkName)
    {
        this.context = context;
        this.bookmarkName = bookmarkName;
    }

    FieldResult IFormulaOperand.Evaluate(EvaluationScope scope)
    {
        if (this.GetBookmark() == null)
        {
            return FormulaErrors.UndefinedBookmark(this.bookmarkName);
        }
        // The name returned by GetName(true) is used both for reading the value and for the text
        // fallback, not the requested name.
        string refName = this.GetBookmark().GetName(true);
        Context value = BookmarkValueReader.Read(this.context, refName);
        if (value != null)
        {
            return value;
        }
        // With no readable value, formula fields get 0.0 and any other field type gets a
        // BookmarkTextResult built from the name.
        if (this.context.GetField().Type == FieldType.FieldFormula)
        {
            return new Context(0.0);
        }
        return new BookmarkTextResult(refName);
    }

    private ZenbeMex.Bookmark GetBookmark()
    {
        return BookmarkLookup.Find(this.context.GetField(), this.bookmarkName);
    }

    private readonly ValueContext context;

    private readonly string bookmarkName;
}
