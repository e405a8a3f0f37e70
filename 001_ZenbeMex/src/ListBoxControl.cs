/*
 * A list box control whose settings are all kept in the base PropertyStore under fixed integer
 * keys. Each getter casts the stored object to the property's type, and each setter stores the
 * value under the same key. The constructor marks the control data as a list and gives the control
 * a default size.
 */
using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

/// <summary>
/// Forms2 list box OLE control.
/// </summary>
internal sealed class ListBoxControl : MorphDataControl
{
    /// <summary>
    /// Creates a new list box control with the specified name.
    /// </summary>
    /// <param name="name">The name of the control.</param>
    internal ListBoxControl(string name) : base(name)
    {
        ControlData(ControlKind2.List);
        // mDefaultSize is already set here because field initializers run before the base
        // constructor and this body.
        this.SetSize(mDefaultSize);
    }

    public override Forms2OleControlType Type => Forms2OleControlType.ListBox;

    internal override ControlType ControlKind => ControlType.ListBox;

    internal string GetListFillRange()
    {
        return (string)PropertyStore.GetValue(31030);
    }

    internal void SetListFillRange(string value)
    {
        PropertyStore.SetValue(31030, value);
    }

    protected override string ClsidVirtual => StringTable2.Lookup(-2076813632);

    internal string GetLinkedCell()
    {
        return (string)PropertyStore.GetValue(31600);
    }

    internal void SetLinkedCell(string value)
    {
        PropertyStore.SetValue(31600, value);
    }

    internal uint GetColumnCount()
    {
        // Unboxing to uint succeeds only if the store holds a boxed uint under this key; a null or
        // differently typed value throws.
        return (uint)PropertyStore.GetValue(31610);
    }

    internal void SetColumnCount(uint value)
    {
        PropertyStore.SetValue(31610, value);
    }

    internal Alignment4 GetBorderStyle()
    {
        // The stored value is cast to Alignment4, so the setter below must have stored that type
        // under the same key.
        return (Alignment4)PropertyStore.GetValue(31605);
    }

    internal void SetBorderStyle(Alignment4 value)
    {
        PropertyStore.SetValue(31605, value);
    }

    internal TextAlignment GetFont()
    {
        return (TextAlignment)PropertyStore.GetValue(31625);
    }

    internal void SetFont(TextAlignment value)
    {
        PropertyStore.SetValue(31625, value);
    }

    internal ForeColorValue GetForeColor()
    {
        return (ForeColorValue)PropertyStore.GetValue(31130);
    }

    internal void SetForeColor(ForeColorValue value)
    {
        PropertyStore.SetValue(31130, value);
    }

    internal SelectionMode GetBackColor()
    {
        return (SelectionMode)PropertyStore.GetValue(31145);
    }

    internal void SetBackColor(SelectionMode value)
    {
        PropertyStore.SetValue(31145, value);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 mDefaultSize = IntPairKey2.FromDoubles(72d, 72d);
}
