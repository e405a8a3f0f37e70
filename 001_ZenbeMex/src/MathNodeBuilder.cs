/// <summary>
/// Creates the layout node for one OfficeMath element, choosing the node class from the element's
/// math object type, and adds it as a child of the given parent when there is one. Most types map
/// to a dedicated layout class. MatrixRow needs its parent to be the matrix node, and OMath or
/// OMathPara takes the parent's display style. Types without a case get a plain LayoutItem2. The
/// new node is returned so the caller can use it as the parent for nested elements.
/// </summary>
internal static class MathNodeBuilder
{
    internal static LayoutItem2 BuildNode(ZenbeMex.Math.OfficeMath officeMath, LayoutItem2 parent, MathContext context)
    {
        ZenbeMex.Math.MathObjectType type = officeMath.GetMathProperties().GetObjectType();
        LayoutItem2 item;
        switch (type)
        {
            case ZenbeMex.Math.MathObjectType.Matrix:
                item = new LayoutSettings(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.MatrixRow:
                // A matrix row is cast to use its parent as LayoutSettings, so it must be built
                // under a Matrix node; any other non-null parent makes the cast throw.
                item = new LayoutPass(context, (LayoutSettings)parent, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.Fraction:
                item = new FractionLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.Accent:
                item = new MathAccentLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.NAry:
                item = new NaryOperatorLayout(context, officeMath);
                break;
            // All four script kinds share one layout class.
            case ZenbeMex.Math.MathObjectType.PreSubSuperscript:
            case ZenbeMex.Math.MathObjectType.Subscript:
            case ZenbeMex.Math.MathObjectType.SubSuperscript:
            case ZenbeMex.Math.MathObjectType.Superscript:
                item = new PreSubSuperscriptLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.Delimiter:
                item = new DelimiterNode(context, officeMath);
                break;
            // The boolean tells LimitNode which variant to build: false for an upper limit, true
            // for a lower one.
            case ZenbeMex.Math.MathObjectType.UpperLimit:
                item = new LimitNode(context, officeMath, false);
                break;
            case ZenbeMex.Math.MathObjectType.LowerLimit:
                item = new LimitNode(context, officeMath, true);
                break;
            case ZenbeMex.Math.MathObjectType.Radical:
                item = new RadicalLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.GroupCharacter:
                item = new StackedMathLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.Array:
                item = new LayoutFrame(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.Function:
                item = new FunctionLayout(context, officeMath);
                break;
            case ZenbeMex.Math.MathObjectType.OMath:
            case ZenbeMex.Math.MathObjectType.OMathPara:
                item = new LayoutItem2(context, officeMath);
                // A nested math zone inherits display style from its parent; a root zone keeps the
                // default.
                if (parent != null)
                {
                    item.SetDisplayStyle(parent.GetDisplayStyle());
                }
                break;
            default:
                item = new LayoutItem2(context, officeMath);
                break;
        }
        return AttachToParent(parent, item);
    }

    /// <summary>
    /// Returns the item whether or not it was attached, so a null parent yields a root node.
    /// </summary>
    private static LayoutItem2 AttachToParent(LayoutItem2 parent, LayoutItem2 item)
    {
        if (parent != null)
        {
            parent.AddChild(item);
        }
        return item;
    }
}
