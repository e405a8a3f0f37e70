/// <summary>
/// Immutable pair of a call-site node and a flag, both set by the constructor and hidden from the
/// debugger's variable display.
/// </summary>
internal struct ValueFlagPair
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
    internal readonly CallSiteBase Node;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly bool Flag;

    internal ValueFlagPair(CallSiteBase clearance, bool heightExceeded)
    {
        Node = clearance;
        Flag = heightExceeded;
    }
}
