/*
 * Pairs a parent value with a list of children on top of a bounded range whose base is always
 * built with true. The constructor stores the list as passed and does not copy it.
 */
using System;
using System.Collections;

internal sealed class ChildCollection : BoundedRange
{
    #region members.

    readonly BigNumber parent;

    readonly IList keyStyleArrayList;

    #endregion
    #region constructor.
    [Obsolete]
    public ChildCollection(BigNumber key, BigNumber style, int order, ArrayList keyStyleArrayList, BigNumber parent)
        : base(true, key, style, order)
    {
        this.keyStyleArrayList = keyStyleArrayList;
        this.parent = parent;
    }

    public ChildCollection(BigNumber key, BigNumber style, int order, IList keyStyleArrayList, BigNumber parent)
        : base(true, key, style, order)
    {
        this.keyStyleArrayList = keyStyleArrayList;
        this.parent = parent;
    }
    #endregion

    #region methods.
    public BigNumber GetParent()
    {
        return parent;
    }

    /// <summary>
    /// Builds a new ArrayList from the stored list, so adding to or removing from the copy leaves
    /// the stored list alone. GetChildren, by contrast, hands out the stored list itself.
    /// </summary>
    public ArrayList GetChildrenCopy()
    {
        return new ArrayList(keyStyleArrayList);
    }

    public IList GetChildren()
    {
        return keyStyleArrayList;
    }

    #endregion

}
