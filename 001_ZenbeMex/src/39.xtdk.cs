/*
 * Bundles three public IndexPair values, Start, End and Extra, and a public AnchorRef named Mid
 * into a value type. A second AnchorRef is private, so only code inside the struct can reach it.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;

internal struct FieldSet2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private AnchorRef anchor;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IndexPair Start;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public AnchorRef Mid;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IndexPair End;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IndexPair Extra;
}
