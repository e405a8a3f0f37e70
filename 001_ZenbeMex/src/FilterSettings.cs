using System.Collections.Generic;

/// <summary>
/// Holds the rules, bounds and flags of a filter.
/// </summary>
internal sealed class FilterSettings
{
    #region Fields.

    private Header sortMode;
    private bool hasMinimum;
    private bool hasMaximum;
    private bool negated;
    private double maximum = -1.0;
    private List<IDocumentCursor> rules = new List<IDocumentCursor>();
    /// <summary>
    /// A new filter is active and not negated.
    /// </summary>
    private bool active = true;
    /// <summary>
    /// Both bounds start at -1 and keep it until set; since -1 can also be set on purpose, callers
    /// should check HasMinimum and HasMaximum rather than the value.
    /// </summary>
    private double minimum = -1;

    #endregion

    #region Methods.

    /// <summary>
    /// Adds the specified rule to the list of rules. A null rule is ignored.
    /// </summary>
    /// <param name="rule">The rule to add.</param>
    internal void AddRule(IDocumentCursor rule)
    {
        // Keeping nulls out lets Clone call Clone on every entry without a null check.
        if (rule == null)
            return;
        rules.Add(rule);
    }

    /// <summary>
    /// Deep clone facilities.
    /// </summary>
    /// <returns>A deep clone of the object.</returns>
    internal FilterSettings Clone()
    {
        // This makes a shallow copy, which copies the reference for
        // the rule list.
        FilterSettings d = (FilterSettings)MemberwiseClone();
        // We need to make a deep copy of the rules.
        if (d.rules != null)
        {
            // A fresh list is needed because the memberwise copy still shares the original list,
            // so adding or removing rules on one object would otherwise show up in the other.
            d.rules = new List<IDocumentCursor>();
            foreach (IDocumentCursor rule in rules)
                d.rules.Add(rule.Clone());
        }
        // The bounds, their flags and the sort mode are carried over by the memberwise copy.
        return d;
    }

    /// <summary>
    /// Retrieves the list of rules.
    /// </summary>
    /// <returns>The list of rules.</returns>
    internal IList<IDocumentCursor> GetRules()
    {
        // This is the live list, not a copy, so changes made through it affect this filter.
        return rules;
    }

    /// <summary>
    /// Gets the minimum.
    /// </summary>
    /// <returns>The minimum.</returns>
    internal double GetMinimum()
    {
        return minimum;
    }

    /// <summary>
    /// Sets the minimum to the specified value.
    /// </summary>
    internal void SetMinimum(double value)
    {
        minimum = value;
        // Nothing shown clears this flag once it is set.
        hasMinimum = true;
    }

    /// <summary>
    /// Gets the maximum.
    /// </summary>
    internal double GetMaximum()
    {
        return maximum;
    }

    /// <summary>
    /// Sets the maximum to the specified value.
    /// </summary>
    internal void SetMaximum(double value)
    {
        maximum = value;
        hasMaximum = true;
    }

    /// <summary>
    /// Gets a value indicating whether the filter is active.
    /// </summary>
    /// <returns>true if the filter is active.</returns>
    internal bool IsActive()
    {
        return active;
    }

    /// <summary>
    /// Sets whether the filter is active.
    /// </summary>
    /// <param name="value">true if the filter is active.</param>
    internal void SetActive(bool value)
    {
        active = value;
    }

    /// <summary>
    /// Gets the sort mode.
    /// </summary>
    /// <returns>The sort mode.</returns>
    internal Header GetSortMode()
    {
        return sortMode;
    }

    /// <summary>
    /// Sets the sort mode.
    /// </summary>
    /// <param name="value">The sort mode.</param>
    internal void SetSortMode(Header value)
    {
        sortMode = value;
    }

    /// <summary>
    /// Returns true if the minimum was set.
    /// </summary>
    /// <returns>true if the minimum was set.</returns>
    internal bool HasMinimum()
    {
        return hasMinimum;
    }

    /// <summary>
    /// Returns true if the maximum was set.
    /// </summary>
    /// <returns>true if the maximum was set.</returns>
    internal bool HasMaximum()
    {
        return hasMaximum;
    }

    /// <summary>
    /// Gets a value indicating whether the filter is negated.
    /// </summary>
    /// <returns>true if the filter is negated.</returns>
    internal bool IsNegated()
    {
        return negated;
    }

    /// <summary>
    /// Sets whether the filter is negated.
    /// </summary>
    /// <param name="value">true if the filter is negated.</param>
    internal void SetNegated(bool value)
    {
        negated = value;
    }

    #endregion
}
