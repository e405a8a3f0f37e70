/*
 * Base for field values: Convert returns the value itself, and the accessors default to null, to
 * false with 0.0, or to InvalidOperationException, so each subclass overrides only what its kind
 * supports. IsBlankValue is true only for the Blank kind.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

internal abstract class FieldValueBase : IConverter
{
    FieldValueBase IConverter.Convert(DocumentSource d)
    {
        return this;
    }

    internal abstract ArgKind GetValueKind();

    internal virtual FieldEvaluationResult EvaluateField(TextContent d, Field e)
    {
        return null;
    }

    internal virtual string FormatValue(string d, int e, IFieldResultFormatter x)
    {
        return null;
    }

    internal virtual bool TryGetNumber(out double d)
    {
        d = 0.0;
        return false;
    }

    internal virtual double GetNumber()
    {
        throw new InvalidOperationException();
    }

    internal virtual bool GetBoolean()
    {
        throw new InvalidOperationException();
    }

    internal virtual string GetText()
    {
        throw new InvalidOperationException();
    }

    internal bool IsBlankValue()
    {
        return (this.GetValueKind() == ArgKind.Blank);
    }
}
