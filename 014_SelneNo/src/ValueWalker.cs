/*
 * Turns a text operator into drawable text nodes. A ValueToken yields one node for its whole text,
 * while other operators use the base enumeration. Populate visits each node with the operator's
 * context before showing it at a running index starting from 0.
 */
using System.Collections.Generic;

internal sealed class ValueWalker : FieldFactory
{
    protected override BoundedText CreateNode(string value, FontSpec2 font, PostScriptContext context)
    {
        return new TextDrawingOperation(value, '\0');
    }

    public override IEnumerable<BoundedText> EnumerateValues(TextOperatorBase op)
    {
        if (op is ValueToken)
        {
            yield return CreateNode(op.GetText(), op.GetContext());
            yield break;
        }

        foreach (var node in base.EnumerateValues(op))
        {
            yield return node;
        }
    }

    public override void Populate(TextOperatorBase op)
    {
        int index = 0;
        foreach (BoundedText node in EnumerateValues(op))
        {
            node.Visit(op.GetContext());
            op.ShowText(index++, node);
        }
    }

    protected override string FormatKey(char key, FontSpec2 font)
    {
        return SymbolTables.ResolveChar(base.FormatKey(key, font), StringDecoder.DecodeString(312482373)).ToString();
    }
}
