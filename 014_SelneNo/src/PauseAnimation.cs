/*
 * Defines a non-inherited property that takes one or two operands. CollectBorderRules detaches the
 * operand chain and throws the error from CreateKeyword at a third operand. It copies a single
 * operand into the second slot, then writes the first and second values through tib under two
 * fixed names.
 */
using System.Collections.Generic;

internal sealed class PauseAnimation : ParameterWriterBase
{
    public override string GetName => StringTable.GetString(1522936361);

    public override CssProperty2 GetBreakKind => CssProperty2.Pause;

    public override bool IsInherited => false;

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzc;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
    {
        IList<INodeTree> values = OperandBase.DetachChain(node);
        if (values.Count > 2)
        {
            throw CreateKeyword(values[2]);
        }

        if (values.Count == 1)
        {
            values.Add(values[0]);
        }

        tib(writer, StringTable.GetString(1522936335), values[0], important);
        tib(writer, StringTable.GetString(1522936349), values[1], important);
    }
}
