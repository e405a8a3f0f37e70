/*
 * Represents a list-box OLE form control. The constructor marks it as a list toggle and gives it a
 * 72 by 72 default size, and fixed overrides report its control type, kind and class id. The
 * remaining members each read or write one entry of the inherited Properties store by numeric id,
 * casting on read.
 */
using System;

internal sealed class ListBoxOleControl : ZenbeMex.Drawing.Ole.MorphDataControl
{
    /// <summary>
    /// Field initializers run before the base constructor, so this value is ready when the
    /// constructor body uses it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IntPair defaultSize = IntPair.FromDoubles(72.0, 72.0);

    internal ListBoxOleControl(string name) : base(name)
    {
        this.SetToggleKind(ToggleKind.List);
        base.SetSize(defaultSize);
    }

    public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type
    {
        get { return ZenbeMex.Drawing.Ole.Forms2OleControlType.ListBox; }
    }

    internal override ControlKind GetControlKind()
    {
        return ControlKind.ListBox;
    }

    internal string ListSource()
    {
        return (string)Properties.GetValue(31030);
    }

    internal void SetListSource(string value)
    {
        Properties.SetValue(31030, value);
    }

    protected override string ClsidVirtual
    {
        get { return StringTable.GetString(1247242464); }
    }

    internal string Caption()
    {
        return (string)Properties.GetValue(31600);
    }

    internal void SetCaption(string value)
    {
        Properties.SetValue(31600, value);
    }

    /// <summary>
    /// This is an unboxing cast: a missing (null) entry throws NullReferenceException, and a value
    /// boxed as any type other than uint throws InvalidCastException.
    /// </summary>
    internal uint BoundColumn()
    {
        return (uint)Properties.GetValue(31610);
    }

    internal void SetBoundColumn(uint value)
    {
        Properties.SetValue(31610, value);
    }

    internal PictureObject BorderStyle()
    {
        return (PictureObject)Properties.GetValue(31605);
    }

    internal void SetBorderStyle(PictureObject value)
    {
        Properties.SetValue(31605, value);
    }

    internal FontObject Font()
    {
        return (FontObject)Properties.GetValue(31625);
    }

    internal void SetFont(FontObject value)
    {
        Properties.SetValue(31625, value);
    }

    internal OleColor BackColor()
    {
        return (OleColor)Properties.GetValue(31130);
    }

    internal void SetBackColor(OleColor value)
    {
        Properties.SetValue(31130, value);
    }

    internal ColorRef ForeColor()
    {
        return (ColorRef)Properties.GetValue(31145);
    }

    internal void SetForeColor(ColorRef value)
    {
        Properties.SetValue(31145, value);
    }
}
