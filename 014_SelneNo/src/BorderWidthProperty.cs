using System.Collections.Generic;
/// <summary>
/// The border width shorthand property
/// </summary>
internal sealed class BorderWidthProperty : ParameterWriterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BorderWidthProperty"/> class.
    /// </summary>
    public BorderWidthProperty()
    {
    }

    /// <summary>
    /// Gets the property name.
    /// </summary>
    public override string GetName()
    {
        return StringTable.GetString(1522937542);
    }

    /// <summary>
    /// Gets the property kind.
    /// </summary>
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderWidth;
    }

    /// <summary>
    /// Gets whether the property is inherited.
    /// </summary>
    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// Expands the shorthand value into the four side values.
    /// </summary>
    /// <param name="resolver">The style resolver.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="value">The value.</param>
    /// <param name="important">Whether the value is important.</param>
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        // The shorthand follows the CSS order top, right, bottom, left; missing values are filled
        // so four are always written.
        IList<INodeTree> values = OperandBase.DetachChain(value);
        switch (values.Count)
        {
            case 1:
                // One value applies to all four sides.
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                // Two values: bottom copies top and left copies right.
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                // Three values: left copies right.
                values.Add(values[1]);
                break;
        }

        // Five or more values are rejected using the fifth value; with four none is added.
        if (values.Count > 4)
        {
            throw CreateKeyword(values[4]);
        }

        writer.Write(StringTable.GetString(1522937380), values[0], important);
        writer.Write(StringTable.GetString(1522937373), values[1], important);
        writer.Write(StringTable.GetString(1522937588), values[2], important);
        writer.Write(StringTable.GetString(1522937582), values[3], important);
    }
}
