/*
 * Abstract context whose subclasses supply a frame and payload; Index starts at -1.
 */
using System;
internal abstract class ContextBase
{
    internal abstract NodeKind CreateFrame();
    internal abstract object GetPayload();
    internal int Index = -1;
    protected ContextBase()
    {
    }
}
