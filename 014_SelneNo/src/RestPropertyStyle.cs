/*
 * Writes a non-inherited shorthand as two longhand values through tib. A value with children is
 * detached into parts, and the first two parts go to the two longhands in order. A value without
 * children is written unchanged to both.
 */
using System.Collections.Generic;

internal sealed class RestPropertyStyle : ParameterWriterBase
{
    public RestPropertyStyle()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522946615);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Rest;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        // Parts beyond the second are ignored.
        if (value.GetFirstChild() != null) {
            IList<INodeTree> parts = OperandBase.DetachChain(value);
            tib(writer, StringTable.GetString(1522946629), parts[0], important);
            tib(writer, StringTable.GetString(1522946666), parts[1], important);
            return;
        }

        tib(writer, StringTable.GetString(1522946629), value, important);
        tib(writer, StringTable.GetString(1522946666), value, important);
    }
}
