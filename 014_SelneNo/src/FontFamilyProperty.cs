/*
 * Defines the inherited font-family property, whose default is an empty ValueList and which has no
 * fixed keyword table. Resolve follows a node chain through GetFirstChild and sorts each node by
 * kind. Consecutive kind 35 nodes are joined with spaces into one name, kind 36 nodes become whole
 * names, and kind 0 closes a pending name. The result is a ValueList of the names in source order.
 */
using System.Collections.Generic;
using System.Text;

internal class FontFamilyProperty : FallbackResolverBase
{
    public FontFamilyProperty()
    {
    }

    public override string GetName()
    {
        return "font-family";
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.FontFamily;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return new ValueList();
    }

    public override NamedDictionary<ValueCodeBase> GetValueList()
    {
        return null;
    }

    public override ValueCodeBase Resolve(INodeTree value, StyleResolver context)
    {
        var l = new List<ValueCodeBase>();
        var text = new StringBuilder();

        // Example: the kinds 35 'Times', 35 'New', 35 'Roman', 0, 36 'serif' produce the two names
        // 'Times New Roman' and 'serif'.
        do
        {
            switch (value.GetDepth())
            {
                // A kind 12 node anywhere in the chain discards the names gathered so far and
                // resolves to Inherit.
                case 12:
                    return CssValues.CssValueSet.Inherit;
                case 35:
                    if (text.Length == 0)
                    {
                        text.Append(value.GetLabel());
                    }
                    else
                    {
                        text.Append(' ');
                        text.Append(value.GetLabel());
                    }
                    break;
                case 36:
                    l.Add(TextValue.CreateWithCode(value.GetLabel()));
                    break;
                case 0:
                    if (text.Length != 0)
                    {
                        l.Add(TextValue.CreateWithCode(text.ToString()));
                        text = new StringBuilder();
                    }
                    break;
                default:
                    // Any other kind stops resolution with the exception that CreateShort builds.
                    throw CreateShort(value.GetDepth());
            }
            value = value.GetFirstChild();
        } while (value != null);

        // Adds a name that is still pending when the chain ends, for example one built from kind
        // 35 nodes with no closing kind 0.
        if (text.Length != 0)
        {
            l.Add(TextValue.CreateWithCode(text.ToString()));
        }

        return new ValueList(l);
    }
}
