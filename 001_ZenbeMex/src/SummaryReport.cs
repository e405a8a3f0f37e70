/*
 * Formats a report line from abky, ecks, eckq and eckr using one of three looked-up templates:
 * label only when ecks is empty, without eckq when it is zero, and all values otherwise. eckq
 * starts at 1.
 */
using System;

internal sealed class SummaryReport : smb
{
    public SummaryReport()
    {
        eckq(1);
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(ecks()))
        {
            return string.Format(StringTable2.Lookup(-2077843301), abky());
        }
        if (eckq() == 0)
        {
            return string.Format(StringTable2.Lookup(-2077842686), abky(), ecks(), System.Environment.NewLine, System.Convert.ToInt32(eckr()));
        }
        return string.Format(StringTable2.Lookup(-2077842522), abky(), ecks(), System.Environment.NewLine, System.Convert.ToInt32(eckq()), System.Environment.NewLine, System.Convert.ToInt32(eckr()));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string abky()
    {
        return StringTable2.Lookup(-2077842912);
    }
}
