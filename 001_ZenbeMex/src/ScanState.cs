/*
 * Mutable record of five header values and per-list parallel arrays, each sized by listIndexCount.
 * Links start at -1, and resource id rows start null. SetFrequency stores one list's count and
 * recomputes RunningTotal as a prefix sum. ToString prints everything using labels that differ
 * from the field names.
 */
using System;

internal sealed class ScanState
{
    public int Level;
    public int Depth;
    public int Minimum;
    public int m_lastTopic;
    public int Total;
    public int[] Lengths;
    public int[] Symbols;
    public int[] m_listItemCounts;
    public int RunningTotal;
    public int[][] m_listResourceIds;
    public int[] Links;

    /// <summary>
    /// headerId goes to Level, version to Depth, topicCount to Minimum and listIndexCount to Total.
    /// </summary>
    public ScanState(
        int headerId,
        int version,
        int topicCount,
        int lastTopic,
        int listIndexCount)
    {
        Level = headerId;
        Depth = version;
        Minimum = topicCount;
        m_lastTopic = lastTopic;
        Total = listIndexCount;

        Lengths = new int[listIndexCount];
        Symbols = new int[listIndexCount];
        m_listItemCounts = new int[listIndexCount];
        // Rows stay null until assigned, and ToString skips null rows.
        m_listResourceIds = new int[listIndexCount][];
        Links = new int[listIndexCount];
        // -1 marks a list with no link set yet.
        for (int i = listIndexCount - 1; i >= 0; i--)
        {
            Links[i] = -1;
        }
    }

    /// <summary>
    /// RunningTotal sums counts only up to index x2, not the whole array. Example: counts [2, 3, 4]
    /// with SetFrequency(1, 5) give 2 + 5 = 7. An x2 at or beyond Total throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetFrequency(int x2, int x1)
    {
        m_listItemCounts[x2] = x1;
        RunningTotal = 0;
        for (int i = 0; i <= x2; i++)
        {
            RunningTotal += m_listItemCounts[i];
        }
    }

    public override string ToString()
    {
        String description = "HeaderID: " + Level + ", Version: " + Depth + ", topicCount: " + Minimum + ", LastTopic: " + m_lastTopic;
        description += ", listIndexCount: " + Total + "{";
        if (Symbols != null)
            for (int i = 0; i < Symbols.Length; i++)
            {
                // Lengths is printed unlabelled, while Symbols appears as ResCount,
                // m_listItemCounts as Size and Links as FirstTopic.
                description += "{" + i + "}" + Lengths[i] + ":ResCount=" + Symbols[i] + ":Size=" + m_listItemCounts[i] + ":FirstTopic=" + Links[i];
                if (m_listResourceIds != null && m_listResourceIds[i] != null)
                {
                    description += " (";
                    for (int j = 0; j < m_listResourceIds[i].Length; j++)
                        description += m_listResourceIds[i][j] + ",";
                    description += ")";
                }
                description += "}";
            }
        description += "}, HeaderCount: " + RunningTotal;
        return description;
    }
}
