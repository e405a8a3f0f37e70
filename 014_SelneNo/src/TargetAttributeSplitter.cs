/*
 * Splits one shorthand value into three sub-property lists and hands each list, with its name, to
 * the base ApplyValue. The keyword lookups come from three other handlers fetched from the parse
 * context. Nodes of kind 35 are matched against the lookups, nodes of kind 36 always join the
 * first list, and nodes of any other kind are dropped. All three lists are applied even when they
 * are empty.
 */
using System.Collections.Generic;

internal sealed class TargetAttributeSplitter : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312699861);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Target;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // The handlers for these three properties must be NamedValueReader instances, or the casts
        // throw InvalidCastException.
        Registry<ValueBase> names = ((NamedValueReader)context.GetHandler(CssProperty.TargetName)).GetLookup();
        Registry<ValueBase> targets = ((NamedValueReader)context.GetHandler(CssProperty.TargetNew)).GetLookup();
        Registry<ValueBase> positions = ((NamedValueReader)context.GetHandler(CssProperty.TargetPosition)).GetLookup();

        List<Context2> nameParts = new List<Context2>();
        List<Context2> targetParts = new List<Context2>();
        List<Context2> positionParts = new List<Context2>();

        foreach (Context2 node in ExpressionNode.Detach(value))
        {
            switch (node.Kind())
            {
                case 35:
                    // The text is lowercased before lookup. A word found in several lookups is
                    // added to every matching list.
                    string text = node.GetText().ToLowerInvariant();
                    if (names.Find(text) != null)
                        nameParts.Add(node);
                    if (targets.Find(text) != null)
                        targetParts.Add(node);
                    if (positions.Find(text) != null)
                        positionParts.Add(node);
                    break;
                case 36:
                    nameParts.Add(node);
                    break;
            }
        }

        this.ApplyValue(writer, StringDecoder.DecodeString(312675916), nameParts, important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312675930), targetParts, important);
        this.ApplyValue(writer, StringDecoder.DecodeString(312675947), positionParts, important);
    }
}
