using System;

/// <summary>
/// Holds a name, two values and two lists of values.
/// </summary>
internal sealed class OperatorSet
{
    private readonly string m_equationType;
    private readonly BigNumber2 m_list;
    private readonly BigNumber2 m_rule;
    private readonly BigNumber2[] m_heuristics;
    /// <summary>
    /// The arrays are copied here and on every read, so changing the caller's array or a returned
    /// array never alters this set.
    /// </summary>
    private readonly BigNumber2[] m_standardHeuristics;
    /// <summary>
    /// Initializes the set; the arrays are copied.
    /// </summary>
    public OperatorSet(string equationType, BigNumber2 list, BigNumber2 rule, BigNumber2[] heuristics, BigNumber2[] standardHeuristics)
    {
        // All five arguments are passed to cjt.aqeo before any field is assigned.
        cjt.aqeo(equationType, "equationType");
        cjt.aqeo(list, "list");
        cjt.aqeo(rule, "rule");
        cjt.aqeo(heuristics, "heuristics");
        cjt.aqeo(standardHeuristics, "standardHeuristics");

        m_equationType = equationType;
        m_list = list;
        m_rule = rule;

        m_heuristics = new BigNumber2[heuristics.Length];
        Array.Copy(heuristics, m_heuristics, heuristics.Length);

        m_standardHeuristics = new BigNumber2[standardHeuristics.Length];
        Array.Copy(standardHeuristics, m_standardHeuristics, standardHeuristics.Length);
    }
    /// <summary>
    /// Gets the name.
    /// </summary>
    public string GetName()
    {
        return m_equationType;
    }
    /// <summary>
    /// Gets the primary value.
    /// </summary>
    public BigNumber2 GetPrimary()
    {
        return m_list;
    }
    /// <summary>
    /// Gets the secondary value.
    /// </summary>
    public BigNumber2 GetSecondary()
    {
        return m_rule;
    }
    /// <summary>
    /// Gets a copy of the primary items.
    /// </summary>
    public BigNumber2[] GetPrimaryItems()
    {
        // Each call allocates a new array of the same length.
        BigNumber2[] result = new BigNumber2[m_heuristics.Length];
        Array.Copy(m_heuristics, result, m_heuristics.Length);
        return result;
    }
    /// <summary>
    /// Gets a copy of the secondary items.
    /// </summary>
    public BigNumber2[] GetSecondaryItems()
    {
        BigNumber2[] result = new BigNumber2[m_standardHeuristics.Length];
        Array.Copy(m_standardHeuristics, result, m_standardHeuristics.Length);
        return result;
    }
}
