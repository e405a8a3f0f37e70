/*
 * Supplies eleven shared ProcessingMode instances, one for each value from 1 to 11, each value
 * used once. Static initializers run in the order written, so ModeTwo is built before ModeOne.
 * Because each is a static readonly field, every access returns the same instance.
 */
using System.Diagnostics;

internal sealed partial class ProcessingMode : HtmlDataAttribute
{
    /// <summary>
    /// Never hides the field from debugger variable and watch windows; the same attribute sits on
    /// all eleven fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeTwo = new ProcessingMode(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeOne = new ProcessingMode(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeSix = new ProcessingMode(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeFour = new ProcessingMode(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeFive = new ProcessingMode(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeTen = new ProcessingMode(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeThree = new ProcessingMode(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeEight = new ProcessingMode(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeEleven = new ProcessingMode(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeSeven = new ProcessingMode(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ProcessingMode ModeNine = new ProcessingMode(9);
}
