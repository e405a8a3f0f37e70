/// <summary>
/// Expands a border color value of one to four parts into four values and writes each one under its
/// own name from StringTable, passing the important flag through unchanged. More than four parts
/// throws, reporting the fifth part's depth through CreateShort.
/// </summary>
internal sealed class BorderColorProperty : ParameterWriterBase
{
    public BorderColorProperty()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522937725);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderColor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
    {
        System.Collections.Generic.IList<INodeTree> parts = OperandBase.DetachChain(node);
        if (parts.Count > 4)
            throw CreateShort(parts[4].GetDepth());

        // Short lists are padded from the parts already there: one part [a] becomes a, a, a, a;
        // two parts [a, b] become a, b, a, b; three parts [a, b, c] become a, b, c, b; four parts
        // are used as given. An empty list matches no case and is not padded.
        switch (parts.Count)
        {
            case 1:
                {
                    parts.Add(parts[0]);
                    parts.Add(parts[0]);
                    parts.Add(parts[0]);
                    break;
                }

            case 2:
                {
                    parts.Add(parts[0]);
                    parts.Add(parts[1]);
                    break;
                }

            case 3:
                {
                    parts.Add(parts[1]);
                    break;
                }
        }

        writer.Write(StringTable.GetString(1522937848), parts[0], important);
        writer.Write(StringTable.GetString(1522937809), parts[1], important);
        writer.Write(StringTable.GetString(1522937800), parts[2], important);
        writer.Write(StringTable.GetString(1522937762), parts[3], important);
    }
}
