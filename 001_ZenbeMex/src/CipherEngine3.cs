/*
 * Builds a variant-specific engine configuration: the constructor picks unit size and two
 * heuristic sizes per variant, then derives a middle order and a scratch symbol buffer from them.
 * The remaining fields start at defaults.
 */
using System;

internal sealed partial class CipherEngine3 : IBlockStream
{
    private readonly CipherEngine3.Variant m_Variant;
    private readonly int m_UnitSize;
    private readonly int m_TempSymHeuristic;
    private readonly int m_TempStatHeuristic;
    private readonly int m_TempContextMiddleOrder;
    private readonly int m_TempUnitU;
    private byte[] m_Text;
    private ulong m_SubAllocatorSize;
    private ulong m_LoUnit;
    private ulong m_HiUnit;
    private ulong m_Units2Index;
    private ulong m_FreeList;
    private ulong m_PText;
    private ulong m_UnitsStart;
    private ulong m_Range;
    private ulong m_Code;
    private ulong m_Low;
    private string m_TempString;
    private CipherEngine3.StateRef m_TempStateRef;
    private readonly byte[] m_TempSymbols;
    private readonly ulong m_MaxContextIndex;
    private byte[] m_Indx2UnitsArray;
    private int m_OrderFall;

    /// <summary>
    /// Each variant sets every per-variant field before the derived values below are computed, so
    /// the derivations always read a configured variant.
    /// </summary>
    public CipherEngine3(CipherEngine3.Variant variant)
    {
        m_Variant = variant;
        switch (variant)
        {
            case CipherEngine3.Variant.H:
                m_UnitSize = 20;
                m_TempSymHeuristic = 16;
                m_TempStatHeuristic = 8;
                m_MaxContextIndex = 11547242664487288832UL;
                m_TempString = StringTable2.Lookup(-2078001937);
                break;
            case CipherEngine3.Variant.I:
                m_UnitSize = 16;
                m_TempSymHeuristic = 16;
                m_TempStatHeuristic = 16;
                m_MaxContextIndex = 9259414062373011456;
                m_TempString = StringTable2.Lookup(-2078001391);
                break;
            case CipherEngine3.Variant.J:
                m_UnitSize = 16;
                m_TempSymHeuristic = 16;
                m_TempStatHeuristic = 8;
                m_MaxContextIndex = 9241399655273594880;
                m_TempString = StringTable2.Lookup(-2078001349);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2078001362));
        }

        if (m_TempStatHeuristic == 8)
            m_TempContextMiddleOrder = 6;
        else
            m_TempContextMiddleOrder = 8;
        m_TempUnitU = m_TempStatHeuristic + m_TempSymHeuristic;
        // The buffer length equals that sum, fixed for the instance's lifetime.
        m_TempSymbols = new byte[m_TempUnitU];
    }
}
