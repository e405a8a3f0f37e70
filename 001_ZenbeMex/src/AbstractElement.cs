/*
 * Base for document elements whose identity is their kind. Equals and GetHashCode both look only
 * at GetKind, so two instances of the same runtime type and kind compare equal whatever else they
 * hold. CreateFromKind maps an ElementKind to a new empty instance of its concrete class.
 * Subclasses may override the child, shadow, anchoring and layout-cache hooks. The defaults report
 * no children, no shadow, a mixed shadow type and not anchored, and keep the cached layout in a
 * plain field.
 */
using System;
using ZenbeMex.Drawing;

internal abstract class AbstractElement
{
    private Block2 cachedLayout;
    private bool flagged;

    [ZenbeMex.XAttr.InternalMarker]
    internal abstract ElementKind GetKind();

    internal abstract AbstractElement Clone();

    public override bool Equals(object obj)
    {
        // Returns true at once for the same reference. Otherwise the runtime types must match
        // before the cast below is made.
        if (obj == this)
            return true;

        if (!ObjectComparer.HaveSameType(this, obj))
            return false;

        return ((AbstractElement)obj).GetKind() == GetKind();
    }

    /// <summary>
    /// Uses the same single input as Equals, so elements that are equal always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return GetKind().GetHashCode();
    }

    internal virtual bool HasChildren()
    {
        return false;
    }

    internal bool IsFlagged()
    {
        return flagged;
    }

    internal void SetFlagged(bool value)
    {
        flagged = value;
    }

    internal static AbstractElement CreateFromKind(ElementKind kind)
    {
        AbstractElement element;
        switch (kind)
        {
            case ElementKind.StringList:
                element = new StringList();
                break;
            case ElementKind.Shadow:
                element = new ShadowFormat();
                break;
            case ElementKind.Probe:
                element = new ProbeElement();
                break;
            case ElementKind.Simple:
                element = new SimpleElement();
                break;
            case ElementKind.ValueList:
                element = new ValueList();
                break;
            case ElementKind.Scalar:
                element = new ScalarElement();
                break;
            case ElementKind.Complex:
                element = new ComplexElement();
                break;
            case ElementKind.Analysis:
                element = new AnalysisElement();
                break;
            default:
                // Any kind without a case here, including a value outside the enum, throws.
                throw new ArgumentOutOfRangeException();
        }

        return element;
    }

    internal virtual bool HasShadow(ShadowType shadowType)
    {
        return false;
    }

    internal virtual ShadowType GetShadowType()
    {
        return ShadowType.ShadowMixed;
    }

    internal virtual void ApplyShadowType(ShadowType shadowType)
    {
    }

    [ZenbeMex.XAttr.InternalMarker]
    internal virtual Block2 GetCachedLayout()
    {
        return cachedLayout;
    }

    internal virtual void SetCachedLayout(Block2 layout)
    {
        cachedLayout = layout;
    }

    internal virtual bool IsAnchored()
    {
        return false;
    }
}
