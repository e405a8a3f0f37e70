using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Context break information of a multi-leader line.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class CadMLeaderContextBreakInfo
{
    /// <summary>
    /// Starts with an empty break list and a segment index of zero, so a new instance describes no
    /// breaks.
    /// </summary>
    public CadMLeaderContextBreakInfo()
    {
        // The setter accepts null, so readers cannot assume the list is never null.
        this.Breaks = new List<CadMLeaderContextBreak>();
    }

    /// <summary>Index of the leader segment the breaks belong to.</summary>
    public int SegmentIndex { get; set; }

    /// <summary>Ordered context breaks of the leader.</summary>
    public List<CadMLeaderContextBreak> Breaks { get; set; }
}
