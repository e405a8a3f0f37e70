/*
 * Base class for binders that write property values through an IPropertyWriter rather than
 * building value objects. Both the expression override and the root override throw
 * NotSupportedException. Subclasses implement the public ApplyValue and can use the two protected
 * overloads to write a single value or a linked list of values.
 */
using System;
using System.Collections.Generic;

internal abstract class PropertyBinderBase : BaseFontResolver
{
    public override ValueBase CreateExpression(Context2 a, ParseContext b)
    {
        throw new NotSupportedException("Use ApplyValue method of this class to write mask array.");
    }

    public override ValueBase CreateRoot()
    {
        throw new NotSupportedException("Use ApplyValue method of this class to write mask array.");
    }

    public abstract void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important);

    protected void ApplyValue(IPropertyWriter a, string b, Context2 c, bool g)
    {
        a.WriteProperty(b, c, g);
    }

    protected void ApplyValue(IPropertyWriter a, string b, IList<Context2> c, bool g)
    {
        // An empty list writes nothing at all. Otherwise the values are linked into one
        // expression, and only its root is passed to the writer.
        if (c.Count == 0)
        {
            return;
        }

        a.WriteProperty(b, ExpressionNode.Link(c).GetRoot(), g);
    }
}
