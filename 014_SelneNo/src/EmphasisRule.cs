/*
 * Resolves the text-emphasis-style property (EmphasisKind reports CssProperty2.TextEmphasisStyle)
 * from a parsed node into a value code. A static table is filled once in the static constructor
 * and shared by all instances, and it maps keyword strings to CssValueSet codes. Resolve picks a
 * branch by the node's depth value and uses that table in one of its branches. The default is
 * auae, and IsEnabled returns true.
 */
using System.Drawing.Text;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
internal sealed class EmphasisRule : FallbackResolverBase
{
    #region Constructors

    static EmphasisRule()
    {
        table.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        table.Set(StringTable.GetString(1522938743), CssValues.CssValueSet.auka);
        table.Set(StringTable.GetString(1522927451), CssValues.CssValueSet.aukb);
        table.Set(StringTable.GetString(1522938001), CssValues.CssValueSet.aukc);
        table.Set(StringTable.GetString(1522940135), CssValues.CssValueSet.augf);
        table.Set(StringTable.GetString(1522938011), CssValues.CssValueSet.aukd);
        table.Set(StringTable.GetString(1522938729), CssValues.CssValueSet.auke);
        table.Set(StringTable.GetString(1522938746), CssValues.CssValueSet.aukf);
    }

    #endregion

    #region Methods

    [SpecialName]
    public override string Label()
    {
        return StringTable.GetString(1522945444);
    }

    [SpecialName]
    public override CssProperty2 EmphasisKind()
    {
        return CssProperty2.TextEmphasisStyle;
    }

    [SpecialName]
    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> Table()
    {
        return table;
    }

    /// <summary>
    /// Branches on node.GetDepth(). Depth 12 gives atzb without reading the label. Depth 35 looks
    /// the label up in the table and throws the exception built by dihe when no entry matches.
    /// Depth 36 wraps the raw label with TextValue.CreateDefault. Any other depth throws the
    /// exception built by dihf with that depth.
    /// </summary>
    public override ValueCodeBase Resolve(INodeTree node, StyleResolver style)
    {
        switch (node.GetDepth())
        {
            case 12:
                return CssValues.CssValueSet.atzb;
            case 35:
                ValueCodeBase result = Table().Get(node.GetLabel());
                if (result == null)
                {
                    throw dihe(node.GetLabel());
                }

                return result;
            case 36:
                return TextValue.CreateDefault(node.GetLabel());
            default:
                throw dihf(node.GetDepth());
        }
    }
    #endregion

    #region Static Fields

    private static NamedDictionary<ValueCodeBase> table = new NamedDictionary<ValueCodeBase>();

    #endregion
}
