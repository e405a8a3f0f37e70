/*
 * An encoder fallback buffer that replaces nothing and only records whether a fallback happened.
 * Both Fallback overloads set the flag and return false, so no replacement characters are
 * produced. The flag is never cleared, so WasTriggered covers everything encoded through this
 * instance.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using ZenbeMex.XAttr;

internal sealed class FallbackTracker : EncoderFallbackBuffer
{
    public FallbackTracker()
    {
    }

    public override bool Fallback(char charUnknown, int index)
    {
        triggered = true;
        return false;
    }

    public override bool Fallback(char highSurrogate, char lowSurrogate, int index)
    {
        triggered = true;
        return false;
    }

    public override char GetNextChar()
    {
        return char.MinValue;
    }

    public override bool MovePrevious()
    {
        return false;
    }

    public override int Remaining
    {
        [DisplayNameAttribute]
        get { return 0; }
    }

    internal bool WasTriggered()
    {
        return triggered;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool triggered;
}
