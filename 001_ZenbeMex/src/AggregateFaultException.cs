/*
 * Wraps a list of orx faults in an exception, and GetFaults hands back the very list the
 * constructor received, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AggregateFaultException : ApplicationException
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<orx> faults;

    internal AggregateFaultException(List<orx> faults)
    {
        this.faults = faults;
    }

    internal List<orx> GetFaults()
    {
        return faults;
    }
}
