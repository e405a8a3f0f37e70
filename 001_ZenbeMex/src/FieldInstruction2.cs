/// <summary>
/// Pairs a set of child ranges with a property bag and builds a caption from them. Every
/// constructor chains to the parameterless one, which passes ContextKind.Default to the base. The
/// builder overloads call Build once and store its result.
/// </summary>
sealed class FieldInstruction2 : ContextBoundItem
{
    private readonly ChildNode[] operands;
    private readonly PropertyBag5 options;

    internal FieldInstruction2()
        : base(ContextKind.Default)
    {
    }

    internal FieldInstruction2(ChildNode range, PropertyBag5 properties)
        : this(new[] { range }, properties)
    {
    }

    internal FieldInstruction2(ChildNode[] ranges, PropertyBag5 properties)
        : this()
    {
        operands = ranges;
        options = properties;
    }

    internal FieldInstruction2(ChildNode range, AttributeBuilder builder)
        : this(range, builder.Build())
    {
    }

    internal FieldInstruction2(ChildNode[] ranges, AttributeBuilder builder)
        : this(ranges, builder.Build())
    {
    }

    internal ChildNode[] GetOperands()
    {
        return operands;
    }

    internal PropertyBag5 GetOptions()
    {
        return options;
    }

    /// <summary>
    /// The caption is the operand names joined by a separator, followed by the definition name of
    /// the options between two looked-up strings.
    /// </summary>
    internal override string GetCaption()
    {
        System.Text.StringBuilder buf = new System.Text.StringBuilder();
        foreach (ChildNode range in GetOperands())
        {
            // Puts the separator only between names, never before the first one.
            if (buf.Length > 0)
            {
                buf.Append(StringTable2.Lookup(-2076844183));
            }
            buf.Append(range.GetName());
        }
        buf.Append(StringTable2.Lookup(-2076430120));
        buf.Append(GetOptions().GetDefinition().GetName());
        buf.Append(StringTable2.Lookup(-2076426687));
        return buf.ToString();
    }
}
