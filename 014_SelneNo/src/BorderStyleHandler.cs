/*
 * Expands a 'border-style' shorthand into four longhand writes. The value chain is padded to four
 * entries by the CSS one-to-four value rule, and each entry is written with the shared important
 * flag.
 */
using System.Collections.Generic;

///<summary>
/// 'border-style' shorthand property decomposer
///</summary>
internal sealed class BorderStyleHandler : ParameterWriterBase
{
    //methods
    public BorderStyleHandler()
    {
    }

    //properties
    public override string GetName()
    {
        return StringTable.GetString(1522937669);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderStyle;
    }

    public override bool IsInherited()
    {
        return false;
    }

    //methods
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        IList<INodeTree> values = OperandBase.DetachChain(value);
        int count = values.Count;
        // Padding examples: [a] becomes [a,a,a,a], [a,b] becomes [a,b,a,b], and [a,b,c] becomes
        // [a,b,c,b]. Four values pass unchanged; five or more throw, naming the fifth value.
        switch (count)
        {
            case 1:
                values.Add(values[0]);
                values.Add(values[0]);
                values.Add(values[0]);
                break;
            case 2:
                values.Add(values[0]);
                values.Add(values[1]);
                break;
            case 3:
                values.Add(values[1]);
                break;
            default:
                if (count > 4)
                {
                    throw CreateKeyword(values[4]);
                }
                break;
        }
        // Entries 0 to 3 go to the four table-named longhands in this order.
        writer.Write(StringTable.GetString(1522937754), values[0], important);
        writer.Write(StringTable.GetString(1522937459), values[1], important);
        writer.Write(StringTable.GetString(1522937450), values[2], important);
        writer.Write(StringTable.GetString(1522937420), values[3], important);
    }
}
