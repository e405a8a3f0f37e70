/*
 * Holds the ConditionalRule objects for one owner behind a typed, read-only indexer. CopyFrom
 * rebuilds another collection's rules bound to this owner. AddEntry applies a type check when the
 * collection is fixed, and AddNamed builds a rule from a type and a formula.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Aspose.Cells.GridDesktop;

internal sealed class RuleCollection : CollectionBase
{
    internal RuleCollection(Cell4 style)
    {
        this.owner = style;
    }

    /// <summary>
    /// The copied rules are appended after any existing items, not swapped in for them. isFixed is
    /// taken from other, and each rule is a new object bound to this owner.
    /// </summary>
    internal void CopyFrom(RuleCollection other, CopyContext stream)
    {
        this.isFixed = other.isFixed;
        for (int i = 0; i < other.Count; i++)
        {
            ConditionalRule value = other[i];
            ConditionalRule rule = new ConditionalRule(this.owner);
            rule.CopyFrom(value, stream);
            base.InnerList.Add(rule);
        }
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ConditionalRule this[int index]
    {
        get
        {
            return (ConditionalRule)this.InnerList[index];
        }
    }

    internal void AddEntry(ConditionalRule validation)
    {
        // A fixed collection refuses WholeNumber and Decimal rules with a FormulaException; other
        // types are added as usual.
        if (this.isFixed)
        {
            BorderStyle6 type = validation.GetRuleType();
            if (type == BorderStyle6.WholeNumber || type == BorderStyle6.Decimal)
            {
                throw new FormulaException(ErrorKind.DataValidation, StringPool.Lookup(-187700166));
            }
        }
        this.InnerList.Add(validation);
    }

    public int AddNamed(BorderStyle6 type, string formula)
    {
        this.InnerList.Add(new ConditionalRule(this.owner, type, formula));
        // The new rule is last, so its index is Count - 1.
        int result = this.Count - 1;
        return result;
    }

    /// <summary>
    /// When this is set, AddEntry refuses some rule types.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool isFixed;

    /// <summary>
    /// This owner is given to every rule created here, including copies.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Cell4 owner;
}
