/*
 * Expands a margin value of one to four operands into four separate property writes, all with the
 * same importance flag.
 */
using System.Collections.Generic;

internal sealed class MarginWriter : ParameterWriterBase
{
    public MarginWriter()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522936031);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Margin;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
    {
        IList<INodeTree> list = OperandBase.DetachChain(node);
        // Missing slots are filled by position: one operand fills all four, two give a,b,a,b,
        // three give a,b,c,b, and four are used as they are. Example: operands 5 and 10 become
        // 5,10,5,10. A fifth operand is reported through CreateKeyword.
        switch (list.Count)
        {
            case 1:
                list.Add(list[0]);
                list.Add(list[0]);
                list.Add(list[0]);
                break;

            case 2:
                list.Add(list[0]);
                list.Add(list[1]);
                break;

            case 3:
                list.Add(list[1]);
                break;
        }

        if (list.Count > 4)
        {
            throw CreateKeyword(list[4]);
        }

        writer.Write(StringTable.GetString(1522936002), list[0], important);
        writer.Write(StringTable.GetString(1522935997), list[1], important);
        writer.Write(StringTable.GetString(1522935982), list[2], important);
        writer.Write(StringTable.GetString(1522935962), list[3], important);
    }
}
