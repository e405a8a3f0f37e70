/*
 * Extends olt with two native handles that are created from string-table names when the object is
 * constructed. ResolveHandle picks one of them for a font style: mVSizeBold for subscript or
 * superscript, mVSize for bold, and IntPtr.Zero otherwise. ReleaseHandles frees both handles
 * before handing off to the base release.
 */
using System;
using System.Drawing.Drawing2D;


internal sealed class NativeHandleOwner : olt
{
    public NativeHandleOwner(CellStyle buffer, vpw fontInfo, IRenderContext measurer,
        int offset, int length, LoadFlags2 style)
        : base(buffer, fontInfo, measurer, offset, length, style)
    {
    }

    public NativeHandleOwner(ApiResult textBuffer, vpw fontInfo, IRenderContext measurer,
        int offset, int length, LoadFlags2 style)
        : base(textBuffer, fontInfo, measurer, offset, length, style)
    {
    }

    protected override IntPtr ResolveHandle(IntPtr hfont, zenmetra fontStyle)
    {
        // Subscript or superscript is checked before bold. A zero mVSizeBold skips that branch, so
        // a subscript style that is not bold then yields IntPtr.Zero.
        if ((fontStyle & (zenmetra.Subscript | zenmetra.Superscript)) != 0 && mVSizeBold != IntPtr.Zero)
            return NativeMethods5.fcdz(mVSizeBold, hfont);
        if ((fontStyle & zenmetra.Bold) != 0 && mVSize != IntPtr.Zero)
            return NativeMethods5.fcdz(mVSize, hfont);
        return IntPtr.Zero;
    }

    protected override void ReleaseHandles(bool attachCleanHandleCollection)
    {
        if (mVSize != IntPtr.Zero)
            NativeMethods5.fcdw(mVSize);
        if (mVSizeBold != IntPtr.Zero)
            NativeMethods5.fcdw(mVSizeBold);
        // Zeroing both fields makes a repeated release skip the native frees.
        mVSize = mVSizeBold = IntPtr.Zero;

        base.ReleaseHandles(attachCleanHandleCollection);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IntPtr mVSize = NativeMethods5.fcdv(StringTable.cgza(1246033052));
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IntPtr mVSizeBold = NativeMethods5.fcdv(StringTable.cgza(1246033025));
}
