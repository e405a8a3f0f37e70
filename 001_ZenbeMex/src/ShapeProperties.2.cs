/*
 * Keeps a shape's properties in a bag keyed by CharacterProperty, whose fallback is one set of
 * defaults shared by all instances. It also holds fill, shadow, borders, geometry and outline
 * objects of its own. Typed getters cast what the bag returns for a key, and setters write the
 * value into the bag. Shadow and borders are created on first read. Clone deep-copies the bag and
 * each non-null member. CopyFrom swaps the bag's fallback for a change set over another instance's
 * bag. IsEmpty checks all of this state together.
 */
using System;

internal sealed class ShapeProperties : PropertyHolderBase
{
    private IBorders borders;

    private HeaderRef fill;

    private Shadow shadow;

    private LayoutOptions3 geometry;

    private DocumentSettingsSet outline;

    /// <summary>
    /// The constructor points this bag's fallback at the shared Defaults, and IsEmpty tests for
    /// that same reference.
    /// </summary>
    private INodeCollection properties = new EmptyPropertyBag();

    internal ShapeProperties()
    {
        properties.SetFallback(Defaults);
    }

    /// <summary>
    /// Although it is declared after the constructor, this static field is set before any instance
    /// exists, so the constructor never passes null to SetFallback.
    /// </summary>
    private static readonly ISnapshotable Defaults = new PropertyChangeSet((INodeCollection)ShapePropertyDefaults.Get());

    /// <summary>
    /// MemberwiseClone copies only references, so each non-null member is then replaced with its
    /// own copy; otherwise the clone and the original would share and change the same bag, fill,
    /// shadow, borders, geometry and outline. Geometry is copied with Copy, not Clone.
    /// </summary>
    internal ShapeProperties Clone()
    {
        ShapeProperties clone = (ShapeProperties)MemberwiseClone();

        if (properties != null)
        {
            clone.properties = properties.Clone();
        }
        if (fill != null)
        {
            clone.fill = fill.Clone();
        }
        if (shadow != null)
        {
            clone.shadow = shadow.Clone();
        }
        if (borders != null)
        {
            clone.borders = borders.Clone();
        }
        if (geometry != null)
        {
            clone.geometry = geometry.Copy();
        }
        if (outline != null)
        {
            clone.outline = outline.Clone();
        }
        if (HasProperties())
        {
            // When HasProperties is true, the clone is given the result of CloneProperties through
            // TabStops.
            clone.TabStops(this.CloneProperties());
        }

        return clone;
    }

    /// <summary>
    /// Copies no values: the source's bag, wrapped in a new PropertyChangeSet, replaces Defaults as
    /// the fallback. From then on IsEmpty reports false even when nothing is set here.
    /// </summary>
    internal void CopyFrom(ShapeProperties source)
    {
        properties.SetFallback(new PropertyChangeSet(source.properties));
    }

    /// <summary>
    /// Values are boxed into the object parameter, and each getter casts them back to one fixed
    /// type, so a key must always be written with the type its getter expects or the cast throws.
    /// </summary>
    private void SetProperty(CharacterProperty property, object value)
    {
        properties.SetValue((int)property, value);
    }

    private object GetProperty(CharacterProperty property)
    {
        return properties.GetValue((int)property);
    }

    /// <summary>
    /// Uses GetDirectValue, unlike the typed getters, which all go through GetValue.
    /// </summary>
    internal object GetRawProperty(CharacterProperty property)
    {
        return properties.GetDirectValue((int)property);
    }

    internal bool HasProperty(CharacterProperty property)
    {
        return properties.ContainsKey((int)property);
    }

    internal void ClearProperty(CharacterProperty property)
    {
        properties.Remove((int)property);
    }

    internal HeaderRef Fill()
    {
        return fill;
    }

    internal void Fill(HeaderRef value)
    {
        fill = value;
    }

    /// <summary>
    /// Creates an empty Shadow on first read, so after any call to this getter the field is
    /// non-null and IsEmpty returns false.
    /// </summary>
    internal Shadow Shadow()
    {
        if (shadow == null)
        {
            shadow = new Shadow();
        }
        return shadow;
    }

    internal void Shadow(Shadow value)
    {
        shadow = value;
    }

    /// <summary>
    /// Like Shadow, this getter creates a DefaultProfile on first read, which also makes IsEmpty
    /// return false afterwards.
    /// </summary>
    internal IBorders Borders()
    {
        if (borders == null)
        {
            borders = new DefaultProfile();
        }
        return borders;
    }

    internal void Borders(IBorders value)
    {
        borders = value;
    }

    /// <summary>
    /// Unlike Shadow and Borders, the Fill, Geometry and Outline getters return null while unset.
    /// </summary>
    internal LayoutOptions3 Geometry()
    {
        return geometry;
    }

    internal void Geometry(LayoutOptions3 value)
    {
        geometry = value;
    }

    internal DocumentSettingsSet Outline()
    {
        return outline;
    }

    internal void Outline(DocumentSettingsSet value)
    {
        outline = value;
    }

    /// <summary>
    /// True when any of the four margin keys is present in the bag; IsEmpty depends on this.
    /// </summary>
    internal bool HasInsets()
    {
        return HasProperty(CharacterProperty.MarginLeft) || HasProperty(CharacterProperty.MarginTop) || HasProperty(CharacterProperty.MarginRight) || HasProperty(CharacterProperty.MarginBottom);
    }

    internal int MarginBottom()
    {
        return (int)GetProperty(CharacterProperty.MarginBottom);
    }

    internal void MarginBottom(int value)
    {
        SetProperty(CharacterProperty.MarginBottom, value);
    }

    internal int MarginTop()
    {
        return (int)GetProperty(CharacterProperty.MarginTop);
    }

    internal void MarginTop(int value)
    {
        SetProperty(CharacterProperty.MarginTop, value);
    }

    internal int MarginRight()
    {
        return (int)GetProperty(CharacterProperty.MarginRight);
    }

    internal void MarginRight(int value)
    {
        SetProperty(CharacterProperty.MarginRight, value);
    }

    internal int MarginLeft()
    {
        return (int)GetProperty(CharacterProperty.MarginLeft);
    }

    internal void MarginLeft(int value)
    {
        SetProperty(CharacterProperty.MarginLeft, value);
    }

    internal OpaqueBand TextFlow()
    {
        return (OpaqueBand)GetProperty(CharacterProperty.TextFlow);
    }

    internal void TextFlow(OpaqueBand value)
    {
        SetProperty(CharacterProperty.TextFlow, value);
    }

    internal bool AllowOverlap()
    {
        return (bool)GetProperty(CharacterProperty.AllowOverlap);
    }

    internal void AllowOverlap(bool value)
    {
        SetProperty(CharacterProperty.AllowOverlap, value);
    }

    internal bool IsHidden()
    {
        return (bool)GetProperty(CharacterProperty.IsHidden);
    }

    internal void IsHidden(bool value)
    {
        SetProperty(CharacterProperty.IsHidden, value);
    }

    internal bool IsStroked()
    {
        return (bool)GetProperty(CharacterProperty.IsStroked);
    }

    internal void IsStroked(bool value)
    {
        SetProperty(CharacterProperty.IsStroked, value);
    }

    internal bool IsFilled()
    {
        return (bool)GetProperty(CharacterProperty.IsFilled);
    }

    internal void IsFilled(bool value)
    {
        SetProperty(CharacterProperty.IsFilled, value);
    }

    internal ChoiceSetTwelve Anchor()
    {
        return (ChoiceSetTwelve)GetProperty(CharacterProperty.Anchor);
    }

    internal void Anchor(ChoiceSetTwelve value)
    {
        SetProperty(CharacterProperty.Anchor, value);
    }

    internal int LineWidth()
    {
        return (int)GetProperty(CharacterProperty.LineWidth);
    }

    /// <summary>
    /// Values below 1, including 0 and negative values, are stored as 1: LineWidth(-5) stores 1 and
    /// LineWidth(3) stores 3.
    /// </summary>
    internal void LineWidth(int value)
    {
        SetProperty(CharacterProperty.LineWidth, value < 1 ? 1 : value);
    }

    internal Angle Rotation()
    {
        return (Angle)GetProperty(CharacterProperty.Rotation);
    }

    internal void Rotation(Angle value)
    {
        SetProperty(CharacterProperty.Rotation, value);
    }

    internal bool IsFlipped()
    {
        return (bool)GetProperty(CharacterProperty.IsFlipped);
    }

    internal void IsFlipped(bool value)
    {
        SetProperty(CharacterProperty.IsFlipped, value);
    }

    internal StateKind TextBox()
    {
        return (StateKind)GetProperty(CharacterProperty.TextBox);
    }

    internal void TextBox(StateKind value)
    {
        SetProperty(CharacterProperty.TextBox, value);
    }

    internal int ZOrder()
    {
        return (int)GetProperty(CharacterProperty.ZOrder);
    }

    internal void ZOrder(int value)
    {
        SetProperty(CharacterProperty.ZOrder, value);
    }

    /// <summary>
    /// IsTextBox uses its own bool key, separate from the TextBox state value; setting one leaves
    /// the other as it was.
    /// </summary>
    internal bool IsTextBox()
    {
        return (bool)GetProperty(CharacterProperty.IsTextBox);
    }

    internal void IsTextBox(bool value)
    {
        SetProperty(CharacterProperty.IsTextBox, value);
    }

    internal bool IsHorizontal()
    {
        return (bool)GetProperty(CharacterProperty.IsHorizontal);
    }

    internal void IsHorizontal(bool value)
    {
        SetProperty(CharacterProperty.IsHorizontal, value);
    }

    internal ZenbeMex.Drawing.ShapeTextOrientation TextOrientation()
    {
        return (ZenbeMex.Drawing.ShapeTextOrientation)GetProperty(CharacterProperty.TextOrientation);
    }

    internal void TextOrientation(ZenbeMex.Drawing.ShapeTextOrientation value)
    {
        SetProperty(CharacterProperty.TextOrientation, value);
    }

    internal OpaqueOption Wrap()
    {
        return (OpaqueOption)GetProperty(CharacterProperty.Wrap);
    }

    internal void Wrap(OpaqueOption value)
    {
        SetProperty(CharacterProperty.Wrap, value);
    }

    internal ZenbeMex.Drawing.TextBoxWrapMode WrapMode()
    {
        return (ZenbeMex.Drawing.TextBoxWrapMode)GetProperty(CharacterProperty.WrapMode);
    }

    internal void WrapMode(ZenbeMex.Drawing.TextBoxWrapMode value)
    {
        SetProperty(CharacterProperty.WrapMode, value);
    }

    internal bool IsEmpty()
    {
        // Counts as empty only when nothing is stored directly, no fallback other than the shared
        // defaults is set, no inset is present and no lazy member has been created.
        return properties.Count() == 0
            && (properties.GetFallback() == null || ReferenceEquals(properties.GetFallback(), Defaults))
            && borders == null
            && fill == null
            && !HasInsets()
            && shadow == null
            && geometry == null
            && outline == null;
    }
}
