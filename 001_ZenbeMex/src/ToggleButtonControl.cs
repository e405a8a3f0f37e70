using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

/// <summary>
/// Toggle-button form control that sets its toggle kind and a default 36 by 40 size on
/// construction. Check state is converted to and from the control's Value. Caption, picture, font
/// and control flags are kept in a property store under fixed numeric ids, and each getter casts
/// the object stored under the id its setter writes.
/// </summary>
internal sealed class ToggleButtonControl : MorphDataControl
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPair defaultSize = IntPair.FromDoubles(36.0, 40.0);

    public override Forms2OleControlType Type => Forms2OleControlType.ToggleButton;

    internal override ControlKind GetControlKind()
    {
        return ControlKind.ToggleButton;
    }

    internal ToggleButtonControl(string type)
        : base(type)
    {
        // The toggle kind is set before the default size.
        fekc(ToggleKind.Toggle);
        feiv(defaultSize);
    }

    internal CheckState GetCheckState()
    {
        return CheckStateConverter.cmjf(Value);
    }

    internal void SetCheckState(CheckState value)
    {
        feix(CheckStateConverter.cmjc(value));
    }

    protected override string ClsidVirtual => StringTable.cgza(1247242808);

    internal string GetCaption()
    {
        return (string)feis.eeky(31600);
    }

    internal void SetCaption(string value)
    {
        feis.eekw(31600, value);
    }

    internal uint GetControlFlags()
    {
        // The stored object is unboxed straight to uint, so anything else stored under 31610 makes
        // this cast throw.
        return (uint)feis.eeky(31610);
    }

    internal void SetControlFlags(uint value)
    {
        feis.eekw(31610, value);
    }

    internal PictureObject GetPictureObject()
    {
        return (PictureObject)feis.eeky(31605);
    }

    internal void SetPictureObject(PictureObject value)
    {
        feis.eekw(31605, value);
    }

    internal FontObject GetFontObject()
    {
        return (FontObject)feis.eeky(31625);
    }

    internal void SetFontObject(FontObject value)
    {
        feis.eekw(31625, value);
    }
}
