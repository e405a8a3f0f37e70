/*
 * An abstract layout node that carries a text value, with subclasses deciding validity. Both
 * Format overloads write through MarkupWriter.WriteText. Equality requires the same runtime type
 * and the same text, ignoring case.
 */
using System;
using System.IO;

internal abstract class NamedValueBase : LayoutNode, IEquatable<NamedValueBase>
{
    protected string text;

    public abstract bool IsValid();

    internal NamedValueBase(TreeNode<LayoutNode> node) : base(node)
    {
    }

    public string GetText()
    {
        return text;
    }

    public override string Format(RenderOptions context)
    {
        // Writes into a pooled builder through a StringWriter that is disposed in finally, then
        // turns the builder into the result. The context argument is not used.
        var sb = StringBuilderPool.RentBuilder();
        var writer = new StringWriter(sb);
        try
        {
            MarkupWriter.WriteText(this, false, writer);
        }
        finally
        {
            writer.Dispose();
        }

        return StringBuilderPool.ReturnBuilder(sb);
    }

    public override void Format(RenderOptions context, TextWriter writer)
    {
        MarkupWriter.WriteText(this, false, writer);
    }

    public bool Equals(NamedValueBase other)
    {
        if (other == null)
        {
            return false;
        }

        // The runtime type must match exactly, so two subclasses with the same text are unequal.
        if (GetType() != other.GetType())
        {
            return false;
        }

        // Letter case is ignored. Two null texts compare equal.
        return string.Equals(text, other.text, StringComparison.OrdinalIgnoreCase);
    }
}
