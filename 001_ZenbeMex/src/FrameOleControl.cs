/*
 * OLE control of the Frame type that reports itself as compound and takes its class id from the
 * string table. On construction it passes a default size built from 216 and 144 to feiv.
 */
using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

internal sealed class FrameOleControl : OleControlBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPair defaultSize = IntPair.FromDoubles(216d, 144d);

    internal FrameOleControl(string d)
        : base(d)
    {
        feiv(defaultSize);
    }

    public override Forms2OleControlType Type
    {
        get { return Forms2OleControlType.Frame; }
    }

    internal override bool IsCompound()
    {
        return true;
    }

    protected override string ClsidVirtual
    {
        get { return StringTable.cgza(1247242687); }
    }
}
