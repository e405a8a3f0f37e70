using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

#pragma warning disable CS1591

/// <summary>
/// Toggle button morph data control.
/// </summary>
internal sealed class SU7 : MorphDataControl
{
    /// <summary>
    /// Every toggle button starts at this one size, applied once by the constructor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly VU7 defaultSize = VU7.b(36d, 40d);

    internal SU7(string name) : base(name)
    {
        // The caption and size are set here so a new toggle button is never left without them.
        Caption = RUY.Toggle;
        W(defaultSize);
    }
    /// <summary>
    /// Type of the MorphDataControl.
    /// </summary>
    public override Forms2OleControlType Type
    {
        get { return Forms2OleControlType.ToggleButton; }
    }
    /// <summary>
    /// Type of the MorphDataControl. Virtual method.
    /// </summary>
    /// <returns>Type of the control.</returns>
    internal override zUY nypflhg7vgpvujfr2ufkjue4rldrbrw3iFQ()
    {
        return zUY.ToggleButton;
    }
    /// <summary>
    /// Returns control font.
    /// </summary>
    internal qQ GetFont()
    {
        return GCJ.f(Value);
    }
    /// <summary>
    /// Sets control font.
    /// </summary>
    internal void SetFont(qQ font)
    {
        M(GCJ.Q(font));
    }

    protected override string ClsidVirtual
    {
        // The class identifier is produced at run time from a coded value rather than kept as
        // literal text.
        get { return YFP.O(-746054711); }
    }
    /// <summary>
    /// Control caption.
    /// </summary>
    internal string Caption
    {
        // Each property reads and writes one entry of the shared property store, keyed by a fixed
        // number; the casts assume the stored value has that type.
        get { return (string)d.B(31600); }
        set { d.m(31600, value); }
    }
    /// <summary>
    /// Foreground color.
    /// </summary>
    internal uint ForeColor
    {
        get { return (uint)d.B(31610); }
        set { d.m(31610, value); }
    }
    /// <summary>
    /// Control Behavior.
    /// </summary>
    internal EUY Behavior
    {
        get { return (EUY)d.B(31605); }
        set { d.m(31605, value); }
    }
    /// <summary>
    /// Control Picture property.
    /// </summary>
    internal UU7 Picture
    {
        get { return (UU7)d.B(31625); }
        set { d.m(31625, value); }
    }
}
